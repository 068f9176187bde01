/*
 * Runs the starbox tutorial as one chain of steps started with StartAndCatch, where each step
 * begins only after the previous one finishes. It loads the tutorial scene additively, shows a
 * first message and waits for a touch anywhere. It then shows a second message, highlights the
 * mastery box button and waits for a touch on the open button. Finally it unloads the tutorial
 * scene, unblocks funnel touch, saves the tutorial state, removes the highlight and opens the
 * mastery box.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
    /// <summary>
    ///     <see cref="StarboxTutorialCommand" /> starts the tutorial and runs the scripted flow.
    /// </summary>
    public class StarboxTutorialCommand : ICommand
    {
        [Inject] public InjectionFactory InjectionFactory { private get; set; }
        [Inject] public StarboxPopupController StarboxPopupController { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public StarBoxStateService StarBoxStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public TutorialStateService TutorialStateService { private get; set; }
        [Inject] public StarBoxConfigService StarBoxConfigService { private get; set; }

        /// <summary>
        /// Set by the first continuation. Later steps and AwaitFullScreenTouch read it, so they
        /// must stay after that step.
        /// </summary>
        private StarboxTutorialController tutorialSceneController;

        public void Execute()
        {
            // SetMasteryCounter runs before OnBoxOpen, so the saved counter is already at the drop
            // threshold when the box opens.
            SceneLoader.Load<StarboxTutorialController>(typeof(StarboxTutorialRoot), LoadSceneMode.Additive)
                       .ContinueWith(controller => tutorialSceneController = controller)
                       .ContinueWith(() => tutorialSceneController.ActivateStep1())
                       .ContinueWith(() => tutorialSceneController.ShowFirstStepMessage("popup.starbox.tutorial_season.step1"))
                       .ContinueWith(() => StarboxPopupController.AddListenersForTutorial())
                       .ContinueWith(() => this.AwaitFullScreenTouch())
                       .ContinueWith(() => tutorialSceneController.ActivateStep2())
                       .ContinueWith(() => tutorialSceneController.ShowSecondStepMessage("popup.starbox.tutorial_season.step2"))
                       .ContinueWith(() => StarboxPopupController.SceneRoot.MasteryBoxButtonHighlight.gameObject
                                                                 .AddButtonHighlight())
                       .ContinueWith(() => InjectionFactory
                                          .Create<AwaitTouchCommand>(StarboxPopupController.SceneRoot.OpenMasteryboxButton).Execute())
                       .ContinueWith(() => SceneLoader.Unload(typeof(StarboxTutorialRoot)))
                       .ContinueWith(() => InjectionFactory.Create<UnblockTouchInFunnelCommand>().Execute())
                       .ContinueWith(() => SetMasteryCounter())
                       .ContinueWith(() =>
                                         StarboxPopupController.SceneRoot.MasteryBoxButtonHighlight.gameObject
                                                               .RemoveButtonHighlight())
                       .ContinueWith(() => StarboxPopupController.OnBoxOpen(BoxType.MasteryBox))
                       .StartAndCatch();
        }

        private IEnumerator AwaitFullScreenTouch()
        {
            // Loads a full-screen overlay scene that waits for a touch, passing the tutorial
            // scene's TouchBlocker. The blocker is deactivated only after the touch.
            return SceneLoader.Load<FunnelTouchOverlayController>(typeof(FunnelTouchOverlayRoot), LoadSceneMode.Additive, instantiateSafe: true)
                              .ContinueWith(controller => controller.InitAndAwaitTouch(tutorialSceneController.SceneRoot.TouchBlocker))
                              .ContinueWith(() => tutorialSceneController.SceneRoot.TouchBlocker.gameObject
                                                                        .SetActive(false));
        }

        private void SetMasteryCounter()
        {
            // Both changes run inside one Save callback, so the mastery counter and the
            // tutorial-seen flag are saved together.
            GameStateService.Save(() =>
            {
                StarBoxStateService.SetMasteryCounter(StarBoxConfigService.DropIsoItemThreshold);
                TutorialStateService.SetHasSeenStarboxTutorial();
            });
        }
    }
}
