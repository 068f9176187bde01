/*
 * Runs a scripted tutorial that unlocks a new volume. It blocks touch, loads the spotlight, speech
 * bubble and volume browser scenes, and points the player at the volume browser button. It then
 * opens the browser, scrolls to the new volume and plays its unlock, spotlights that volume, and
 * runs OpenVolumeCommand for the new volume's first scene. The steps are chained as coroutines in
 * a fixed order. spotlightController and speechBubbleController are filled by LoadDependencies and
 * read by every later step, so it must run first. FinalizeTutorial restores touch and the back
 * button and disposes both controllers half a second later.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.SceneBrowser
{
    /// <summary>
    /// Execute returns the whole tutorial as one IEnumerator, so the caller decides when and how it
    /// is driven.
    /// </summary>
    public class StartVolumeTutorialCommand : ICommandAsync
    {
        /// <summary>
        /// Public setters let the injector fill these; private getters keep reads inside this
        /// command.
        /// </summary>
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public IBackButtonService BackButtonService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public SceneConfigService SceneConfigService { private get; set; }
        [Inject] public SceneBrowserController SceneBrowserController { private get; set; }
        [Inject] public UICameraService UICameraService { private get; set; }

        /// <summary>
        /// Null until LoadDependencies assigns them, so any step reading them must be chained after
        /// it.
        /// </summary>
        private SpotlightController spotlightController;
        private SpeechBubbleController speechBubbleController;

        public IEnumerator Execute()
        {
            // Runs synchronously inside Execute, before the caller starts iterating, whereas touch
            // blocking only happens once the returned coroutine runs.
            DisableBackButton();

            // Each step is wrapped in a lambda so it is built only when reached; for example
            // ShowVolumeHighlightedAndAwaitTouch reads volume positions only after the scroll
            // animation has moved them.
            return Coroutines.Coroutines.ContinueWith(
                InjectionService.Inject(new BlockTouchCommand()).Execute(),
                () => LoadDependencies()
                    .ContinueWith(() => ShowVolumeBrowserUnlockedSpeechBubbleAndAwaitTouch())
                    .ContinueWith(() => ShowVolumeBrowserAsync())
                    .ContinueWith(() => ShowVolumeHighlightedAndAwaitTouch())
                    .ContinueWith(() => HideSpeechBubble())
                    .ContinueWith(() => StartNewVolume())
                    .ContinueWith(() => FinalizeTutorial()));
        }

        private void DisableBackButton()
        {
            // Needs to be disable and lock some time before touch is blocked, because window is faded out properly
            BackButtonService.Disable();
            // EnableBackButton undoes both settings in reverse order.
            BackButtonService.IsLocked = true;
        }

        private IEnumerator LoadDependencies()
        {
            // The volume browser controller is not stored; later steps fetch it with
            // GetLoadedController.
            return SceneLoader
                .Load<SpotlightController>(typeof(SpotlightRoot), render: true)
                .ContinueWith(controller => spotlightController = controller)
                .ContinueWith(() => SceneLoader.Load<SpeechBubbleController>(typeof(SpeechBubbleRoot), render: false))
                .ContinueWith(controller => speechBubbleController = controller)
                .ContinueWith(() => SceneLoader.Load<VolumeBrowserController>(typeof(VolumeBrowserRoot), render: true));
        }

        //== PRE ANIMATION ==
        private IEnumerator ShowVolumeBrowserUnlockedSpeechBubbleAndAwaitTouch()
        {
            // Added to the bubble's converted canvas position, shifting it by +20 on x and -40 on
            // y from the button.
            var speechBubbleOffset = new Vector3(20, -40, 0);
    
            var focusSize = new Vector2(250, 250);
            // Passed to AwaitTouchCommand as the touch target; the as cast yields null if the
            // transform is not a RectTransform.
            var rectTransform = this.SceneBrowserController.SceneRoot.VolumeBrowserButtonView.Button.transform as RectTransform;
            var focusPosition = this.SceneBrowserController.SceneRoot.VolumeBrowserButtonView.Button.transform.position;
            // focusPosition stays in world space because the speech bubble converts it separately
            // with its own canvas.
            var clickPos = spotlightController.WorldToSpotlightPos(focusPosition, UICameraService.UICamera);

            // Removed again at the start of ShowVolumeBrowserAsync, once the player has touched
            // the button.
            SpriteEffectFactory.AddButtonHighlight(this.SceneBrowserController.SceneRoot.VolumeBrowserButtonView.ButtonFrame.gameObject);

            return spotlightController
                .ShowAsync(clickPos, focusSize, showOutline: true, override_OverlayEnabled: false)
                .ContinueWith(() =>
                {
                    // Converted only after the spotlight has finished showing.
                    var speechBubblePos = speechBubbleController.SceneRoot.Canvas.WorldToCanvasWorldSpace(
                        focusPosition,
                        UICameraService.UICamera);
                    speechBubbleController.FadeIn("volumebrowser.tutorial1", speechBubblePos + speechBubbleOffset, SpeechBubbleArrowPosition.TopLeft);
                })
                .ContinueWith(() => InjectionService
                    .Inject(new AwaitTouchCommand(rectTransform))
                    .Execute());
        }
                
        //== ANIMATION ==
        private IEnumerator ShowVolumeBrowserAsync()
        {
            // Runs when this step is reached, i.e. after the touch on the volume browser button.
            SpriteEffectFactory.RemoveButtonHighlight(this.SceneBrowserController.SceneRoot.VolumeBrowserButtonView.ButtonFrame.gameObject);

            // Empty() gives a start point so the bubble fade-out runs as the first chained step,
            // before the spotlight hides and the browser opens.
            return Coroutines.Coroutines.Empty()
                .ContinueWith(() =>
                {
                    // Volume Browser Open
                    speechBubbleController.FadeOut();
                })
                .ContinueWith(() => spotlightController.HideAsync())
                .ContinueWith(() => this.SceneBrowserController.ShowVolumeBrowserAsync())
                .ContinueWith(() => SceneLoader.GetLoadedController<VolumeBrowserController>())
                .ContinueWith(controller =>
                {
                    //animation
                    return Coroutines.Coroutines.ContinueWith(
                        Coroutines.Coroutines.Empty()
                        .ContinueWith(() => VolumeTutorialConstants.BeforeScrollToVolumeDelay)
                        .ContinueWith(() => controller.ScrollToVolume(VolumeTutorialConstants.NewVolume,
                            VolumeTutorialConstants.ScrollToVolumeDuration)),
                        () => VolumeTutorialConstants.BeforeUnlockVolumeDelay)
                        .ContinueWith(() => controller.PlayVolumeUnlock(VolumeTutorialConstants.NewVolume))
                        .ContinueWith(() => VolumeTutorialConstants.AfterUnlockVolumeDelay);
                });
        }
                
        //== POST ANIMATION ==
        private IEnumerator ShowVolumeHighlightedAndAwaitTouch()
        {
            // Looked up again because LoadDependencies did not keep it.
            var controller = SceneLoader.GetLoadedController<VolumeBrowserController>();
            var VolumeButton = controller.GetVolumeView(VolumeTutorialConstants.NewVolume).OpenButton;
            // Fixed touch area centred on the origin, spanning x from -450 to 450 and y from -600
            // to 600, used instead of the button's own RectTransform.
            var buttonRect = new Rect(-450, -600, 900, 1200);

            var spotlightPos = controller.GetVolumeView(VolumeTutorialConstants.NewVolume).transform.position;
            
            // Much larger than the 250 by 250 focus on the browser button, and shown with the
            // overlay enabled this time.
            var spotlightSize = new Vector2(1500, 1500);
            var clickPos = spotlightController.WorldToSpotlightPos(spotlightPos, UICameraService.UICamera);
            
            return spotlightController
                .ShowAsync(clickPos, spotlightSize, showOutline: true, override_OverlayEnabled: true)
                .ContinueWith(() => SpriteEffectFactory.AddButtonHighlight(VolumeButton.gameObject))
                .ContinueWith(() => InjectionService
                    .Inject(new AwaitTouchCommand(buttonRect))
                    .Execute())
                .ContinueWith(() =>
                {
                    // Hide runs without waiting, and the highlight added above is removed, both
                    // after the touch.
                    spotlightController.Hide();
                    SpriteEffectFactory.RemoveButtonHighlight(VolumeButton.gameObject);
                });
        }

        private void HideSpeechBubble()
        {
            speechBubbleController.FadeOut();
        }

        private IEnumerator StartNewVolume()
        {
            // Config is looked up by the scene id FirstSceneOfNewVolume; OpenVolumeCommand runs
            // inside the chain, so FinalizeTutorial waits until it completes.
            var startingSceneConfig = this.SceneConfigService.GetConfig(VolumeTutorialConstants.FirstSceneOfNewVolume);
            return this.InjectionService.Inject(new OpenVolumeCommand(startingSceneConfig)).Execute();
        }

        private void FinalizeTutorial()
        {
            InjectionService.Inject(new UnblockTouchCommand()).Execute();

            EnableBackButton();

            ((IEnumerator)Coroutines.Coroutines.Yield(AwaitConstants.WaitHalfSecond))
                .ContinueWith(() => Dispose())
                .StartAndCatch();
        }
        
        /// <summary>
        /// Reverses DisableBackButton: unlock first, then enable.
        /// </summary>
        private void EnableBackButton()
        {
            BackButtonService.IsLocked = false;
            BackButtonService.Enable();
        }

        /// <summary>
        /// Runs from a detached coroutine after the delay in FinalizeTutorial; only the two
        /// controllers kept in fields are disposed, not the volume browser.
        /// </summary>
        private void Dispose()
        {
            speechBubbleController.SafeDispose();
            spotlightController.SafeDispose();
        }
    }
}
