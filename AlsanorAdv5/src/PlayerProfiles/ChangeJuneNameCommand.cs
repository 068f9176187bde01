/*
 * Runs the rename flow as an async command that yields the chosen name, or an empty result if none
 * was picked. Execute starts loading the name selection popup and returns a coroutine that waits
 * until the popup reports a result through waitForNameChange. Once the result is in, back button
 * and touch input are blocked while the HUD is hidden and the profile popup's blur is restored,
 * then both are re-enabled. The popup callback must set optionalNewName before completing the
 * wait, because the later steps read it.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Adv5.Hud;
using Alsanor.Coroutines;
using UnityEngine;
using static Alsanor.Coroutines.Coroutines;

namespace Alsanor.Adv5.PlayerProfiles
{
	public class ChangeJuneNameCommand: IResultCommandAsync<OptionalResult<string>>
	{
		/// <summary>
		/// Created anew on each Execute and completed from the popup's result callback; the
		/// returned chain waits on it.
		/// </summary>
		private WaitForCompletion waitForNameChange;
		private readonly RectTransform origin;
		private readonly string originalName;
		private OptionalResult<string> optionalNewName;

		[Inject] public PopupLoader PopupLoader { private get; set; }

		[Inject] public BlurController BlurController { private get; set; }

		[Inject] public PlayerProfileStateService PlayerProfileStateService { private get; set; }

		[Inject] public HudController HudController { private get; set; }

		[Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }

		[Inject] public InjectionService InjectionService { private get; set; }

		[Inject] public IBackButtonService BackButtonService { private get; set; }

		[Inject] public PlayerProfilePopupRootController PlayerProfilePopupRootController { private get; set; }

		public ChangeJuneNameCommand(RectTransform origin, string originalName)
		{
			this.origin = origin;
			this.originalName = originalName;
		}

		public IEnumerator<OptionalResult<string>> Execute()
		{
			// Must exist before the popup loads, since ShowNameChangePopup completes this
			// instance.
			waitForNameChange = new WaitForCompletion();

			// The load is started separately and not returned, so the caller's coroutine only
			// proceeds when the popup completes the wait.
			PopupLoader
				.Load<PlayerProfileNameSelectionPopupRoot, PlayerProfileNameSelectionPopupController>(false, ShowNameChangePopup)
				.StartAndCatch();

			return waitForNameChange
					.Await()
					.ContinueWith(() =>
					{
						BackButtonService.Disable();
						InjectionService.Inject(new BlockTouchCommand()).Execute();
					})
					.ContinueWith(() => HideHUD(optionalNewName.HasValue))
					.ContinueWith(ApplyPreviousBlur)
					.ContinueWith(() =>
					{
						BackButtonService.Enable();
						InjectionService.Inject(new UnblockTouchCommand()).Execute();
					})
					.ContinueWith(() => optionalNewName);
		}

		private IEnumerator ShowNameChangePopup(PlayerProfileNameSelectionPopupController controller)
		{
			// A free rename costs 0 Diamonds; otherwise the amount comes from
			// PlayerProfileConstantsConfig.RenameCost.
			CostConfig cost = new CostConfig
			{
				Amount = PlayerProfileStateService.HasFreeNameChange() ? 0 : ConstantsConfigService.PlayerProfileConstantsConfig.RenameCost,
				CurrencyType = CurrencyType.Diamonds,
			};

			BlurController.Blur(BlurCamera.UI, typeof(PlayerProfileNameSelectionPopupController));
			return controller.Show(origin, cost, originalName).ContinueWith(result =>
			{
				// Store the result before completing, because completing resumes the chain in
				// Execute, which reads optionalNewName.
				optionalNewName = result;
				waitForNameChange.Complete();
			});
		}

		private IEnumerator HideHUD(bool delayed)
		{
			if (delayed)
			{
				return Coroutines.Coroutines.Yield(AwaitConstants.WaitQuaterSecond)
					.ContinueWith(() => HudController.Hide());
			}
			return HudController.Hide();
		}

		private void ApplyPreviousBlur()
		{
			// The profile popup root is switched off while the blur is reset and re-applied with
			// that controller as owner, then switched back on.
			PlayerProfilePopupRootController.SceneRoot.gameObject.SetActive(false);
			BlurController.UnblurInstantly();
			BlurController.Blur(BlurCamera.All, typeof(PlayerProfilePopupRootController));
			PlayerProfilePopupRootController.SceneRoot.gameObject.SetActive(true);
		}
	}
}
