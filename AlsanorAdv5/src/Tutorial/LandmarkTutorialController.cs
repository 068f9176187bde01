/*
 * Runs the one-step landmark tutorial. Init locks the back button, hides the HUD and side UI, and
 * zooms and pans to the first iso item with config id 50. Only after the panning does it show the
 * speech bubble, highlight the item and wait for a tap. The first tap saves that the tutorial was
 * seen, removes the highlight, releases the back-button lock, unloads this scene and opens the
 * landmark popup for the same item.
 */
using System.Collections;
using System.Linq;

using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Landmark;
using Alsanor.Coroutines;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alsanor.Adv5.Tutorial
{
	public class LandmarkTutorialController : SceneController<LandmarkTutorialController, LandmarkTutorialRoot>
	{
		private const float ZoomNormalised = 0.5f;
		private const float PanSpeed = 1.5f;
		private const string LandmarkIsoItemId = "50";

		[Inject] public IsoItemStateService IsoItemStateService { private get; set; }
		[Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
		[Inject] public IBackButtonService BackButtonService { private get; set; }
		[Inject] public TutorialStateService TutorialStateService { private get; set; }
		[Inject] public IGameStateService GameStateService { private get; set; }
		[Inject] public IslandIsometryController IslandIsometryController { private get; set; }
		[Inject] public IslandMovementController IslandMovementController { private get; set; }
		[Inject] public InjectionFactory InjectionFactory { private get; set; }

		private SpeechBubbleViewController speechBubbleController;
		private IsoItemState isoItem;
		private IsoItemView isoItemView;

		public override IEnumerator Init()
		{
			speechBubbleController = InjectionFactory.Create<SpeechBubbleViewController>();
			speechBubbleController.Init(SceneRoot.speechbubble, SpeechBubbleViewController.Advisor.MrsTalbot);

			DisableBackButton();

			// First() throws when no iso item with this config id exists, so the landmark must
			// already be on the island.
			isoItem = IsoItemStateService.CurrentIsoItems.FindWithConfigId(LandmarkIsoItemId).First();
			isoItemView = IsoItemViewControllerService.GetViewController(isoItem).View;
			// One above the tutorial canvas, so the landmark draws over the overlay.
			isoItemView.Item.sortingOrder = SceneRoot.Canvas.sortingOrder + 1;

			InjectionFactory.Create<HideHudCommand>().Execute();
			InjectionFactory.Create<HideIslandSideUICommand>().Execute();

			IslandIsometryController.Zoom(ZoomNormalised, PanSpeed);

			// Panning runs as a separate coroutine; base.Init is returned without waiting, and the
			// tutorial content appears only once CenterAt finishes.
			Coroutines.Coroutines.Start(
				Coroutines.Coroutines.Yield<YieldInstruction>(IslandMovementController.CenterAt(isoItem, PanSpeed))
					.ContinueWith(() =>
					{
						StartTutorial();
					})
				);

			return base.Init();
		}

		private void StartTutorial()
		{
			SceneRoot.content.gameObject.SetActive(true);

			speechBubbleController.FadeIn("tutorial.landmark_intro_01", SpeechBubbleArrowPosition.BottomLeft);
			isoItemView.Item.gameObject.AddButtonHighlight();

			SceneRoot.TouchListener.onClick.AddListener((e) => 
			{
				FinalizeTutorial();
			});
		}

		private void FinalizeTutorial()
		{
			GameStateService.Save (() => 
			{
				TutorialStateService.SetHasSeenLandmarkTutorial();
			});

			// Listeners are cleared so a later tap cannot finalize a second time.
			SceneRoot.TouchListener.onClick.RemoveAllListeners();
			isoItemView.Item.gameObject.RemoveButtonHighlight();
			EnableBackButton();
			SceneLoader.Unload(typeof(LandmarkTutorialRoot));
			PopupLoader.Load<LandmarkPopupRoot, LandmarkPopupController>(true, landmarkController => landmarkController.Init(isoItem))
				.StartAndCatch<bool>();
		}

		/// <summary>
		/// Disable and lock here, and later unlock then enable, in mirrored order.
		/// </summary>
		private void DisableBackButton()
		{
			BackButtonService.Disable();
			BackButtonService.IsLocked = true;
		}

		private void EnableBackButton()
		{
			BackButtonService.IsLocked = false;
			BackButtonService.Enable();
		}
	}
}
