/*
 * Runs the player profile tutorial as one chained coroutine. It saves the next tutorial state,
 * blocks touches and the back button, and loads the spotlight and speech bubble scenes. It then
 * plays either the name-and-avatar walkthrough or the short HUD follow-up, and finally restores
 * input. LoadDependencies must finish before either branch or Cleanup, because all of them use the
 * two controller fields it fills.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
	public class StartPlayerProfileTutorialCommand : ICommand
	{
		[Inject]
		public IBackButtonService BackButtonService { private get; set; }

		[Inject]
		public TutorialStateService TutorialStateService { private get; set; }

		[Inject]
		public SceneLoader SceneLoader { private get; set; }

		[Inject]
		public InjectionService InjectionService { private get; set; }

		[Inject]
		public IGameStateService GameStateService { private get; set; }

		[Inject]
		public HudViewControllerService HudViewControllerService { private get; set; }

		[Inject]
		public HudController HudController { private get; set; }

		[Inject]
		public ITrackingService TrackingService { private get; set; }

		private SpotlightController spotlightController;
		private SpeechBubbleController speechBubbleController;

		public void Execute()
		{
			// Read before the save below, so the branch follows the state on entry and not the
			// value the save writes.
			var isRegularTutorial = TutorialStateService.GetPlayerProfileTutorialState() == PlayerProfileTutorialState.NotSeen;

			GameStateService.Save(() =>
			{
				TutorialStateService.SetPlayerProfileTutorialState(GetTutorialState());
			});

			Track(isRegularTutorial ? "tutorial_default_start" : "tutorial_followup_start");

			DisableBackButton();

			// Each step starts only after the previous one completes. Cleanup runs after either
			// branch and undoes the touch block and back button lock set up here.
			InjectionService.Inject(new BlockTouchCommand())
				.Execute()
				.ContinueWith(() => LoadDependencies())
				.ContinueWith(() => isRegularTutorial ? StartTutorial() : ContinueTutorial()) // switches depending on state of tutorial
				.ContinueWith(() => Cleanup()) // just a cleanup after the two commands above
				.ContinueWith(() =>
				{
					Track(isRegularTutorial ? "tutorial_default_end" : "tutorial_followup_end");
				})
				.StartAndCatch();
		}

		/// <summary>
		/// Loads the spotlight scene first and then the speech bubble scene, storing each
		/// controller in its field for the later steps.
		/// </summary>
		private IEnumerator LoadDependencies()
		{
			return SceneLoader.Load<SpotlightController>(typeof(SpotlightRoot), LoadSceneMode.Additive, true)
				.ContinueWith(controller => spotlightController = controller)
				.ContinueWith(() => SceneLoader.Load<SpeechBubbleController>(typeof(SpeechBubbleRoot), LoadSceneMode.Additive))
				.ContinueWith(controller => speechBubbleController = controller);
		}

		// player profile on the game is visible so the tutorial starts here with name/avatar edit
		private IEnumerator StartTutorial()
		{
			PlayerProfilePopupRoot popupRoot = SceneLoader.GetLoadedController<PlayerProfilePopupRootController>().SceneRoot;
			var spotlightPos = spotlightController.WorldToSpotlightPos(popupRoot.JuneNameText.transform.position,
				popupRoot.Canvas.worldCamera);

			// Each stage waits for a touch. Between the name and avatar stages the bubble fades
			// and the spotlight hides, while the final avatar bubble and spotlight are left for
			// Cleanup.
			return spotlightController.ShowAsync(spotlightPos, PlayerProfileTutorialConstants.NameSpotlightSize, true)
				.ContinueWith(() => 
				{
					speechBubbleController.FadeIn(
							"profile.tutorial.name",
							popupRoot.EditNameTutorialAnchor.transform.position,
							SpeechBubbleArrowPosition.BottomLeft);
				})
				.ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand()).Execute())
				.ContinueWith(() => 
				{
					speechBubbleController.FadeOut();
					return spotlightController.HideAsync();
				})
				.ContinueWith(() =>
				{
					spotlightPos = spotlightController.WorldToSpotlightPos(popupRoot.AvatarBackgroundImage.transform.position,
						popupRoot.Canvas.worldCamera);
					return spotlightController.ShowAsync(spotlightPos, PlayerProfileTutorialConstants.AvatarSpotlightSize);
				})
				.ContinueWith(() => 
				{
					speechBubbleController.FadeIn(
						"profile.tutorial.avatar",
						popupRoot.EditAvatarTutorialAnchor.position,
						SpeechBubbleArrowPosition.BottomRight);
				})
				.ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand()).Execute());
		}

		private IEnumerator ContinueTutorial()
		{
			// Raises both overlays above the HUD canvas, with the bubble one above the spotlight;
			// a HUD order of 5 gives the spotlight 6 and the bubble 7.
			spotlightController.SceneRoot.Canvas.sortingOrder = HudController.SceneRoot.Canvas.sortingOrder + 1;
			speechBubbleController.SceneRoot.Canvas.sortingOrder = HudController.SceneRoot.Canvas.sortingOrder + 2;

			var hudViewController = HudViewControllerService.GetController(ResourceType.Flower) as FlowersHudViewController;
			var hudViewControllerPos = spotlightController.WorldToSpotlightPos(hudViewController.AvatarWorldPos, HudController.SceneRoot.Canvas.worldCamera);

			return spotlightController.ShowAsync(hudViewControllerPos, PlayerProfileTutorialConstants.HudSpotlightSize, true)
				.ContinueWith(() =>
				{
					// Shifts the bubble 65 units below the HUD avatar it points at.
					var position = hudViewController.AvatarWorldPos + PlayerProfileTutorialConstants.SpeechBubbleHudOffset;
					speechBubbleController.FadeIn("profile.tutorial.map", position, SpeechBubbleArrowPosition.TopRight);
				})
				.ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand()).Execute());
		}

		private IEnumerator Cleanup()
		{
			// The bubble fade is not awaited; touches and the back button come back only once the
			// spotlight has hidden.
			speechBubbleController.FadeOut();

			return spotlightController.HideAsync()
				.ContinueWith(() =>
				{
					InjectionService.Inject(new UnblockTouchCommand()).Execute();
					EnableBackButton();
				});
		}

		private void DisableBackButton()
		{
			BackButtonService.Disable();
			// The lock is set after disabling and cleared before enabling in EnableBackButton, so
			// the two methods run in mirror order.
			BackButtonService.IsLocked = true;
		}

		private void EnableBackButton()
		{
			BackButtonService.IsLocked = false;
			BackButtonService.Enable();
		}

		private PlayerProfileTutorialState GetTutorialState()
		{
			// A pending follow-up becomes Seen. Otherwise a loaded island gives Seen and no island
			// gives NeedsFollowUp, which is not NotSeen, so the next run takes ContinueTutorial.
			if (TutorialStateService.GetPlayerProfileTutorialState() == PlayerProfileTutorialState.NeedsFollowUp)
			{
				return PlayerProfileTutorialState.Seen;
			}
			return SceneLoader.HasControllerLoaded(typeof(IslandController)) ? PlayerProfileTutorialState.Seen : PlayerProfileTutorialState.NeedsFollowUp;
		}

		private void Track(string userAction)
		{
			// Sends a player_profile event whose only property is user_action.
			var properties = new Dictionary<string, object>();
			properties.SafeAdd("user_action", userAction);
			TrackingService.Track("player_profile", properties);
		}
	}
}
