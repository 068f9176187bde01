/*
 * Runs a one-off island tutorial that puts the landmark iso item in focus and waits for the player
 * to tap it. Execute chains the steps in a fixed order: it disables the back button, hides the HUD
 * and island UI, and blocks touch. It then loads the spotlight and speech bubble scenes, zooms and
 * centres the camera on the item, and spotlights the item with a bubble and a highlight. Once the
 * player taps the item, it saves the seen flag, tears the visuals down, opens the landmark popup
 * and restores input. The item, its view controller and both loaded controllers are held in fields
 * that later steps read.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Landmark;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Adv5.Hud;
using SceneLoader = Alsanor.Adv5.Core.SceneLoader;

namespace Alsanor.Adv5.Tutorial
{
    public class StartLandmarkTutorialCommand : ICommand
    {
        [Inject]
        public IBackButtonService BackButtonService { private get; set; }

        [Inject]
        public IsoItemStateService IsoItemStateService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        [Inject]
        public IslandIsometryController IslandIsometryController { private get; set; }

        [Inject]
        public IslandMovementController IslandMovementController { private get; set; }

        [Inject]
        public IslandPanningController IslandPanningController { private get; set; }

        [Inject]
        public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public TutorialStateService TutorialStateService { private get; set; }

        /// <summary>
        /// Normalised zoom for the island camera; PanSpeed is reused as the speed for both the zoom
        /// and the centring move.
        /// </summary>
        private const float ZoomNormalised = 0.5f;
        private const float PanSpeed = 1.5f;

        private const string LandmarkIsoItemId = "50";

        /// <summary>
        /// These fields are set in Execute and LoadDependencies and read by later steps, so loading
        /// must stay ahead of Focus and StartTutorial in the chain.
        /// </summary>
        private IsoItemState isoItem;
        private IsoItemViewController isoItemViewController;
        private SpotlightController spotlightController;
        private SpeechBubbleController speechBubbleController;

        public void Execute()
        {
            // The back button stays disabled and locked until EnableBackButton runs at the very
            // end of FinalizeTutorial.
            DisableBackButton();

            this.isoItem = IsoItemStateService.CurrentIsoItems.FindWithConfigId(LandmarkIsoItemId).First();
            this.isoItemViewController = this.IsoItemViewControllerService.GetViewController(this.isoItem);

            InjectionService.Inject(new HideHudCommand()).Execute();
            InjectionService.Inject(new HideIslandUICommand()).Execute();

            // Touch stays blocked until FinalizeTutorial runs UnblockTouchCommand; the chain only
            // moves on after AwaitTouchCommand sees a touch inside the item's bounds, projected
            // through the iso camera.
            InjectionService
                .Inject(new BlockTouchCommand()).Execute()
                .ContinueWith(LoadDependencies)
                .ContinueWith(() => Focus(isoItem))
                .ContinueWith(StartTutorial)
                .ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand(this.isoItemViewController.View.Item.bounds, this.IslandIsometryController.SceneRoot.IsoCamera)).Execute())
                .ContinueWith(FinalizeTutorial)
                .StartAndCatch();
        }

        private IEnumerator LoadDependencies()
        {
            return SceneLoader.Load<SpotlightController>(typeof (SpotlightRoot), LoadSceneMode.Additive, true)
                .ContinueWith(controller => this.spotlightController = controller)
                .ContinueWith(() => SceneLoader.Load<SpeechBubbleController>(typeof (SpeechBubbleRoot), LoadSceneMode.Additive))
                .ContinueWith(controller => this.speechBubbleController = controller);
        }

        private IEnumerator Focus(IsoItemState isoItem)
        {
            // The zoom call is not waited on; only the centring move is yielded, so the next step
            // waits for CenterAt alone.
            IslandIsometryController.Zoom(ZoomNormalised, PanSpeed);
            return IslandMovementController.CenterAt(isoItem, PanSpeed).Yield();
        }
        
        private IEnumerator StartTutorial()
        {
            // The spotlight size is the item's bounds in the spotlight canvas, enlarged by a
            // quarter: an item 100 by 80 there gives a 125 by 100 spotlight.
            var size = isoItemViewController.View.Item.bounds
                .ToRectInCanvas(IslandIsometryController.SceneRoot.IsoCamera, spotlightController.SceneRoot.Canvas)
                .size * 1.25f;
            var pos = spotlightController.WorldToSpotlightPos(
                this.isoItemViewController.GetViewCenterPosition(),
                IslandIsometryController.SceneRoot.IsoCamera
            );

            // The speech bubble and the button highlight appear only after the spotlight has
            // finished showing.
            return spotlightController.ShowAsync(pos, size)
                .ContinueWith(() =>
                {
                    var bubblePosition = speechBubbleController.SceneRoot.Canvas.WorldToCanvasWorldSpace(
                        this.isoItemViewController.GetViewCenterPosition(),
                        IslandIsometryController.SceneRoot.IsoCamera);

                    speechBubbleController.FadeIn("tutorial.landmark_intro_01", bubblePosition, SpeechBubbleArrowPosition.BottomLeft);
                    this.isoItemViewController.View.Item.gameObject.AddButtonHighlight();
                });
        }

        private IEnumerator FinalizeTutorial()
        {
            // The landmark tutorial is marked as seen through a game state save, which starts
            // before the popup opens.
            this.GameStateService.Save(() => {
                    this.TutorialStateService.SetHasSeenLandmarkTutorial();
                });

            this.isoItemViewController.View.Item.gameObject.RemoveButtonHighlight();
            this.speechBubbleController.FadeOut();
            this.spotlightController.Hide();

            return PopupLoader
                .Load<LandmarkPopupRoot, LandmarkPopupController>(true, landmarkController =>
                {
                    return landmarkController.Init(isoItem, null);
                })
                .ContinueWith(() => {
                    // Touch and the back button come back only once the landmark popup load has
                    // finished.
                    InjectionService.Inject(new UnblockTouchCommand()).Execute();
                    
                    EnableBackButton();
                });
        }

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
