/*
 * Runs a guided tutorial that takes the player from the island screen to the island map and onto a
 * newly unlocked island. Execute checks the feature flag, disables and locks the back button and
 * blocks touch. It then chains loading the spotlight and speech-bubble overlay scenes, the
 * tutorial steps and a final cleanup in Hide. The spotlightController and speechBubbleController
 * fields are set by LoadDependencies and set again by UpdateSortingOrder, so every step that uses
 * them must run after those loads. Each step ends in an AwaitTouchCommand, so the player moves on
 * by tapping the highlighted button or island.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.IslandMap
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    public class StartNewIslandTutorialCommand : ICommandAsync
    {
        /// <summary>
        /// The island that the tutorial unlocks, spotlights and finally selects.
        /// </summary>
        public const IslandId TutorialIsland = IslandId.Island_2;

        [Inject] public IBackButtonService BackButtonService { private get; set; }

        [Inject] public InjectionService InjectionService { private get; set; }

        [Inject] public SceneLoader SceneLoader { private get; set; }

        [Inject] public IslandUIController IslandUIController { private get; set; }

        [Inject] public MiniIslandControllerService MiniIslandControllerService { private get; set; }

        [Inject] public IslandStateService IslandStateService { private get; set; }

        /// <summary>
        /// The spotlight hole is 25% larger than its target, so a 100x40 button gets a 125x50 hole.
        /// </summary>
        private const float SpotlightSizeMultiplier = 1.25f;
        /// <summary>
        /// These offsets are added to the target's position so the bubble sits above it, with its
        /// arrow at the bottom right pointing back down.
        /// </summary>
        private static readonly Vector3 ButtonSpeechBubbleOffset = new Vector3(-50f, 120f, 0f);
        private static readonly Vector3 IslandSpeechBubbleOffset = new Vector3(0f, 150f, 0f);

        private SpotlightController spotlightController;
        private SpeechBubbleController speechBubbleController;

        public IEnumerator Execute()
        {
            // When the feature is unavailable this returns at once, before anything is locked or
            // blocked, so there is nothing for Hide to undo.
            if (!IslandStateService.IsFeatureAvailable)
            {
                return Coroutines.Empty();
            }
            // The back button stays disabled and locked for the whole tutorial; Hide unlocks it
            // first and then re-enables it.
            BackButtonService.Disable(false);
            BackButtonService.IsLocked = true;
            // Touch is blocked before the overlay scenes load, so no stray tap reaches the island
            // UI in the meantime; only Hide unblocks it.
            return InjectionService.Inject<BlockTouchCommand>(new BlockTouchCommand()).Execute()
                .ContinueWith(() => LoadDependencies())
                .ContinueWith(() => StartTutorial())
                .ContinueWith(() => Hide());
        }

        private IEnumerator LoadDependencies()
        {
            // Both overlay scenes load one after the other and their controllers are stored;
            // SetIcon runs last because it needs speechBubbleController to be assigned.
            return SceneLoader.Load<SpotlightController>(typeof(SpotlightRoot), LoadSceneMode.Additive, true)
                .ContinueWith(controller => spotlightController = controller)
                .ContinueWith(() => SceneLoader.Load<SpeechBubbleController>(typeof(SpeechBubbleRoot), LoadSceneMode.Additive, true))
                .ContinueWith(controller => speechBubbleController = controller)
                .ContinueWith(() =>
                {
                    speechBubbleController.SetIcon(SpeechBubbleAdvisor.MrTalbot);
                });
        }

        private IEnumerator StartTutorial()
        {
            // The map button is enabled if needed, so the spotlight has a target and the awaited
            // tap can land on it.
            if (!IslandUIController.IsButtonEnabled<IslandMapButtonViewController>())
            {
                IslandUIController.SetButtonEnabled<IslandMapButtonViewController>(true);
            }
            // The player taps the map button, the map opens, TutorialIsland is unlocked and
            // tapped, and only then is it selected.
            return FocusButton()
                .ContinueWith(() => OpenIslandMap())
                .ContinueWith(() => UnlockAndFocusNewIsland())
                .ContinueWith(() => InjectionService.Inject<Island.SelectIslandCommand>(new Island.SelectIslandCommand(TutorialIsland)).Execute());
        }

        private IEnumerator FocusButton()
        {
            Button button = IslandUIController.SceneRoot.IslandMapButton.Button;
            var buttonTransform = IslandUIController.SceneRoot.IslandMapButton.ButtonTransform;
            // The button's world position is converted through the UI canvas camera into spotlight
            // coordinates, and its rect size is scaled by SpotlightSizeMultiplier.
            var buttonSpotlightPos = spotlightController.WorldToSpotlightPos(buttonTransform.position, IslandUIController.SceneRoot.Canvas.worldCamera);
            return spotlightController.ShowAsync(buttonSpotlightPos, buttonTransform.rect.size * SpotlightSizeMultiplier, true)
                .ContinueWith(() =>
                {
                    speechBubbleController.FadeIn("islandmap.tutorial1", buttonTransform.position + ButtonSpeechBubbleOffset,
                        SpeechBubbleArrowPosition.BottomRight);
                })
                .ContinueWith(() => InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand(button)).Execute());
        }

        private IEnumerator OpenIslandMap()
        {
            // The overlay is cleared before the map opens; the map tooltips are then hidden until
            // Hide shows them again, and touch is blocked again once the map is open.
            speechBubbleController.FadeOut();
            spotlightController.Hide(false);
            return InjectionService.Inject<OpenIslandMapCommand>(new OpenIslandMapCommand("button")).Execute()
                .ContinueWith(() => SceneLoader.GetLoadedController<IslandMapTooltipsController>().SceneRoot.gameObject.SetActive(false))
                .ContinueWith(() => InjectionService.Inject<BlockTouchCommand>(new BlockTouchCommand()).Execute())
                .ContinueWith(() => UpdateSortingOrder());
        }

        /// <summary>
        /// Loads the spotlight and speech-bubble scenes again and reassigns both fields, so every
        /// later step uses the controllers returned after the map opened.
        /// </summary>
        private IEnumerator UpdateSortingOrder()
        {
            return SceneLoader.Load<SpotlightController>(typeof(SpotlightRoot), LoadSceneMode.Additive, true)
                .ContinueWith(controller => spotlightController = controller)
                .ContinueWith(() => SceneLoader.Load<SpeechBubbleController>(typeof(SpeechBubbleRoot), LoadSceneMode.Additive, true))
                .ContinueWith(controller => speechBubbleController = controller);
        }

        private IEnumerator UnlockAndFocusNewIsland()
        {
            // The centre and bounds are read before the unlock; the centre places the spotlight
            // and the bubble, and the bounds give the spotlight size and the area that must be
            // tapped.
            MiniIslandController miniIslandController = MiniIslandControllerService.GetViewController(TutorialIsland);
            Vector3 newIslandPos = miniIslandController.GetCenter();
            Bounds islandBounds = miniIslandController.GetBounds();

            // The controller that was already looked up is passed on, so UnlockIslandCommand does
            // not fetch it again.
            return InjectionService.Inject<UnlockIslandCommand>(new UnlockIslandCommand(TutorialIsland, miniIslandController)).Execute()
                .ContinueWith(() =>
                {
                    var newIslandSpotlightPos =
                        spotlightController.WorldToSpotlightPos(newIslandPos, MiniIslandControllerService.RenderCamera);
                    // The island's bounds are projected through the map's render camera into a
                    // rect on the spotlight canvas, and that rect is enlarged by the multiplier.
                    var newIslandSpotlightSize = islandBounds.ToRectInCanvas(MiniIslandControllerService.RenderCamera, spotlightController.SceneRoot.Canvas).size * SpotlightSizeMultiplier;
                    return spotlightController.ShowAsync(newIslandSpotlightPos, newIslandSpotlightSize, true);
                })
                .ContinueWith(() =>
                {
                    // The bubble sits on its own canvas, so the island position is converted
                    // separately for that canvas.
                    var newIslandCanvasPosition = speechBubbleController.SceneRoot.Canvas.WorldToCanvasWorldSpace(newIslandPos, MiniIslandControllerService.RenderCamera);
                    speechBubbleController.FadeIn("islandmap.tutorial2", newIslandCanvasPosition + IslandSpeechBubbleOffset,
                        SpeechBubbleArrowPosition.BottomRight);
                })
                .ContinueWith(() => InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand(islandBounds, MiniIslandControllerService.RenderCamera)).Execute());
        }

        private IEnumerator Hide()
        {
            //Close bubble and unblock touch
            speechBubbleController.FadeOut();
            // The tooltips come back, touch is unblocked and the back button is restored only
            // after the spotlight has finished hiding.
            return spotlightController.HideAsync(true)
                .ContinueWith(() =>
                {
                    SceneLoader.GetLoadedController<IslandMapTooltipsController>().SceneRoot.gameObject.SetActive(true);
                    InjectionService.Inject<UnblockTouchCommand>(new UnblockTouchCommand()).Execute();
                    BackButtonService.IsLocked = false;
                    BackButtonService.Enable(false);
                });
        }
    }
}
