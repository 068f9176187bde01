/*
 * Asks the player to confirm blocking a user with a generic popup. Only a Confirm click runs
 * ReportRemoteUserCommand; any other result ends the coroutine with no change.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.PlayerProfiles
{
	public class TryReportUserCommand : ICommandAsync
	{
		private readonly ISocialUser user;

		[Inject] public InjectionService InjectionService { private get; set; }
		[Inject] public PopupLoader PopupLoader { private get; set; }
		[Inject] public LocalisationService LocalisationService { private get; set; }

		public TryReportUserCommand(ISocialUser user)
		{
			this.user = user;
		}

		public IEnumerator Execute()
		{
			// ForceLoad is used here, and the popup's RestorePreviousBlur setting asks it to
			// restore the earlier blur when it closes.
			return PopupLoader
				.ForceLoad<GenericPopupRoot, GenericPopupController>(true)
				.ContinueWith(controller =>
				{
					var settings = new GenericPopupSettings
					{
						TitleText = LocalisationService.GetText("profile.block_confirm.title"),
						MessageText = LocalisationService.GetText("profile.block_confirm.desc"),
						ButtonText = LocalisationService.GetText("profile.block_confirm.confirm"),
						Color = GenericPopupButtonColor.Green,
						Blur = true,
						RestorePreviousBlur = true
					};

					return controller.Display(null, settings);
				})
				.ContinueWith(clickResult =>
				{
					if (clickResult == GenericPopupButtons.Confirm)
					{
						InjectionService.Inject(new ReportRemoteUserCommand(user)).Execute();
					}
				});
		}
	}
}
