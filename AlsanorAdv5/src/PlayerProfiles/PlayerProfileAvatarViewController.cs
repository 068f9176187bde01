/*
 * Binds one avatar view to a social user: it shows the default image, loads the user's picture,
 * and opens that user's profile popup when the view's button is tapped. Touch input is blocked
 * while the popup loads. It is unblocked again if the popup could not open, or by
 * TryCancelPopupLoading, which also cancels the load and hides an opened profile popup. Picture
 * loading and popup loading are tied to the view's GameObject through cancelation tokens.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using static Alsanor.Coroutines.Coroutines;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.PlayerProfiles
{
	public class PlayerProfileAvatarViewController
	{
		[Inject] public PopupLoader PopupLoader { private get; set; }

		[Inject] public InjectionService InjectionService { private get; set; }

		[Inject] public TutorialStateService TutorialStateService { private get; set; }

		private PlayerProfileAvatarView view;

		private ISocialUser user;

		private Button button;

		private Future popupLoading;

		private PlayerProfilePopupRootController profileController;

		private Future<object> loadingImageFuture;

		public void Init(PlayerProfileAvatarView view, ISocialUser user)
		{
			this.view = view;
			this.user = user;

			view.gameObject.SetActive(true);

			// The default image shows until the picture arrives, and again if loading fails.
			SetupDefaultImage();
			LoadUserImage();

			if (view.Button != null)
			{
				button = view.Button;

				// Clearing first keeps a single click handler when Init runs again on the same
				// view.
				button.onClick.RemoveAllListeners();
				button.onClick.AddListener(OnButtonClick);
			}
		}

		public void TryCancelPopupLoading()
		{
			if (popupLoading != null)
			{
				popupLoading.Cancel();
				popupLoading = null;
			}

			if (profileController != null)
			{
				profileController.Hide(true);
			}

			// Runs even if nothing was loading, so it balances the block taken in OnButtonClick.
			InjectionService.Inject(new UnblockTouchCommand()).Execute();
		}

		private void OnButtonClick()
		{
			// Taps are ignored during the guided tutorial funnel.
			if (TutorialStateService.IsInGuidedFunnel())
			{
				return;
			}
			if (user.CanViewProfile() && button != null)
			{
				InjectionService.Inject(new BlockTouchCommand()).Execute();
				popupLoading = PopupLoader
					.Load<PlayerProfilePopupRoot, PlayerProfilePopupRootController>(true, controller => (profileController = controller).Init(button.GetComponent<RectTransform>(), user))
					.ContinueWith(couldOpenPopup =>
					{
						if (!couldOpenPopup)
						{
							InjectionService.Inject(new UnblockTouchCommand()).Execute();
						}
					})
					.StartAndCatch(GameObjectCancelation.CreateCancelationToken(view));
			}
		}

		private void SetupDefaultImage()
		{
			if (view != null)
			{
				view.SetupDefaultImage(user);
			}
		}

		private void LoadUserImage()
		{
			view.Spinner.SetActive(true);
			
			// Disposing the previous load means only the latest request updates the view.
			loadingImageFuture.SafeDispose();
			loadingImageFuture = user.GetPicture().ContinueWith(userSprite =>
			{
				if (view != null)
				{
					view.SetupImage(user, userSprite);
				}
			}).Catch(exception => SetupDefaultImage()).Start(GameObjectCancelation.CreateCancelationToken(view));
		}
	}
}
