/*
 * Drives the avatar picker screen and reports whether the player changed their avatar. Display
 * refreshes the selection data, resets the completion signal, blurs the scene and runs Init. It
 * then shows the root and, on first use, builds text and the scroll list, or re-enables the
 * existing list. The returned coroutine waits on waitForAvatarChanged. The only completion is in
 * OnCloseButton, reached by the close button, the back button and confirm. Confirm first runs
 * TryChangeAvatarCommand and keeps its result as avatarChanged.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.PlayerProfiles
{
	public class PlayerProfileAvatarSelectionRootController : SceneController<PlayerProfileAvatarSelectionRootController, PlayerProfileAvatarSelectionRoot>, IBackButtonHandler
	{
		private PlayerProfileAvatarListController listController;

		/// <summary>
		/// Reset to false on each Display; only OnConfirmButton sets it, from the command result.
		/// </summary>
		private bool avatarChanged;

		/// <summary>
		/// Avatar id currently highlighted in the list, not yet saved; it starts from the saved
		/// AvatarId on each Display.
		/// </summary>
		private int selectedAvatarId;

		private readonly WaitForCompletion<bool> waitForAvatarChanged = new WaitForCompletion<bool>();

		private List<PlayerProfileAvatarSelectionData> avatarSelectionData;

		[Inject] public PlayerProfileStateService PlayerProfileStateService { private get; set; }

		[Inject] public IFacebookService FacebookService { private get; set; }

		[Inject] public BlurController BlurController { private get; set; }

		[Inject] public PlayerProfilePopupRootController PlayerProfilePopupRootController { private get; set; }

		[Inject] public PlayerProfilesConfigService PlayerProfilesConfigService { private get; set; }

		public IEnumerator<bool> Display()
		{
			CreateOrUpdateAvatarSelectionData();
			// Resetting lets the same signal be awaited again when the screen is shown more than
			// once.
			waitForAvatarChanged.Reset();
			avatarChanged = false;
			BlurController.Blur(BlurCamera.All, typeof(PlayerProfileAvatarSelectionRootController));
			InitToggle();
			return Coroutines.Coroutines.ContinueWith<bool>(Coroutines.Coroutines.ContinueWith(Init(), delegate
			{
				SceneRoot.gameObject.SetActive(true);

				// The list controller survives closing, so later displays only re-enable it with
				// the saved avatar.
				if (listController == null)
				{
					InitText();
					InitScrollList();
				}
				else
				{
					listController.Enable(PlayerProfileStateService.State.AvatarId);
				}

				// Listeners are added on every display; OnCloseButton removes them all, which
				// keeps one of each per showing.
				AddEventListeners();
			}), () => waitForAvatarChanged.Await());
		}

		private void CreateOrUpdateAvatarSelectionData()
		{
			selectedAvatarId = PlayerProfileStateService.State.AvatarId;
			// The list of ids is built once from config; later calls only refresh each entry's
			// selected and unlocked flags.
			if (avatarSelectionData == null)
			{
				avatarSelectionData = (from avatarId in PlayerProfilesConfigService.GetAvailableAvatarIds()
					select new PlayerProfileAvatarSelectionData(avatarId, PlayerProfileStateService.State.UnlockedAvatars.Contains(avatarId), avatarId == PlayerProfileStateService.State.AvatarId)).ToList();
			}
			else
			{
				foreach (var avatarData in avatarSelectionData)
				{
					avatarData.IsSelected = avatarData.AvatarId == PlayerProfileStateService.State.AvatarId;
					avatarData.IsUnlocked = PlayerProfileStateService.State.UnlockedAvatars.Contains(avatarData.AvatarId);
				}
			}
		}

		/// <summary>
		/// Indexes the list by id minus 1, so avatar ids must run from 1 in list order. For
		/// example, moving from id 3 to id 5 clears entry 2 and marks entry 4.
		/// </summary>
		public void UpdateSelectedAvatar(int avatarId)
		{
			avatarSelectionData[selectedAvatarId-1].IsSelected = false;
			avatarSelectionData[avatarId-1].IsSelected = true;
			selectedAvatarId = avatarId;
			listController.RefreshCellContainers();
		}

		private void InitToggle()
		{
			SceneRoot.FacebookToggle.isOn = PlayerProfileStateService.State.UseFacebookImage;
		}

		private void InitText()
		{
			SceneRoot.TitleText.text = LocalisationService.GetText("profile.avatar.title");
			SceneRoot.ToggleText.text = LocalisationService.GetText("profile.avatar.social_image_use_button", "icon", TextMeshProConstants.Facebook.ToFormattedString());
			SceneRoot.ConfirmButtonText.text = LocalisationService.GetText("profile.avatar.select_button");

			// The toggle for using the social image is shown only when logged in to Facebook.
			SceneRoot.ToggleContainer.gameObject.SetActive(FacebookService.IsLoggedIn());
		}

		public void OnBackButton()
		{
			OnCloseButton();
		}

		private void InitScrollList()
		{
			listController = InjectionService.Inject(new PlayerProfileAvatarListController());
			listController.Init(SceneRoot.ScrollRect, SceneRoot.SelectionViewPrefab, avatarSelectionData, selectedAvatarId);
			// Cells are zero-based, so avatar id 4 centers cell 3.
			listController.CenterCell(selectedAvatarId-1);
		}

		private void AddEventListeners()
		{
			SceneRoot.CloseButton.onClick.AddListener(OnCloseButton);
			SceneRoot.ConfirmButton.onClick.AddListener(OnConfirmButton);
		}

		private void RemoveEventListeners()
		{
			SceneRoot.CloseButton.onClick.RemoveAllListeners();
			SceneRoot.ConfirmButton.onClick.RemoveAllListeners();
		}

		/// <summary>
		/// Every exit path ends here: it tears down listeners and the list, restores the profile
		/// popup blur, and completes the wait with the current avatarChanged.
		/// </summary>
		private void OnCloseButton()
		{
			RemoveEventListeners();
			listController.Disable();
			SceneRoot.gameObject.SetActive(false);

			this.SceneRoot.gameObject.SetActive(false);
			ApplyPreviousBlur();
			
			waitForAvatarChanged.Complete(avatarChanged);
		}

		private void ApplyPreviousBlur()
		{
			PlayerProfilePopupRootController.SceneRoot.gameObject.SetActive(false);
			BlurController.UnblurInstantly();
			BlurController.Blur(BlurCamera.All, typeof(PlayerProfilePopupRootController));
			PlayerProfilePopupRootController.SceneRoot.gameObject.SetActive(true);
		}

		private void OnConfirmButton()
		{
			// Saves and tracks when either the avatar or the Facebook image setting differs from
			// the saved state; the command returns true in that case.
			avatarChanged = InjectionService.Inject(new TryChangeAvatarCommand(selectedAvatarId, SceneRoot.FacebookToggle.isOn)).Execute();
			OnCloseButton();
		}

		public override void Dispose()
		{
			// SafeDispose is used because the list exists only after the first Display.
			listController.SafeDispose();
			listController = null;

			if (avatarSelectionData != null) avatarSelectionData.Clear();
			avatarSelectionData = null;
			base.Dispose();
		}
	}
}
