/*
 * Asks the injected Helpshift service to delete campaign messages on init. Any exception is caught
 * by the base Execute.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.UnityFramework.AdminTool
{
	public class DeleteCampaignMessagesAdminCommand : AdminToolCommand
	{
		[Inject] public IHelpshiftService HelpshiftService { private get; set; }

		protected override void DoExecute()
		{
			HelpshiftService.DeleteCampaignMessagesOnInit();
		}
	}
}
