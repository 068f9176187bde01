/*
 * Command that lifts the funnel's touch block by closing the touch overlay controller.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Tutorial
{
	public class UnblockTouchInFunnelCommand : ICommand
	{
		[Inject] public FunnelTouchOverlayController FunnelTouchOverlayController { private get; set; }

		public void Execute()
		{
			FunnelTouchOverlayController.Close();
		}
	}
}
