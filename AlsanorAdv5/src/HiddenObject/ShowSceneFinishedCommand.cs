/*
 * Ends a hidden-object round by hiding the UI, zooming the scene out and starting a chained
 * coroutine sequence. The sequence waits for the UI text animation, blurs the scene, plays the
 * end-of-round animation for the chosen completion type, runs the after-round dialogue when a clue
 * was found, records a funnel step, shows the highscore and then updates the star achievement.
 * Each step begins only after the one before it finishes.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Dialogues;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.HiddenObject
{
    public class ShowSceneFinishedCommand : ICommand
    {
        [Inject]
        public HiddenObjectSceneController HiddenObjectSceneController
        { private get; set; }

        [Inject]
        public HiddenObjectUIController HiddenObjectUIController
        { private get; set; }

        [Inject]
        public HiddenObjectSceneGestureController SceneGestureController
        { private get; set; }

        [Inject]
        public HiddenObjectSession Session
        { private get; set; }

        [Inject]
        public SceneCompleteController SceneCompleteController
        { private get; set; }

        [Inject]
        public SceneHighscoreController SceneHighscoreController
        { private get; set; }

        [Inject]
        public ITrackingService TrackingService
        { private get; set; }

        [Inject]
        public InjectionService InjectionService
        { private get; set; }

        [Inject]
        public IAchievementService AchievementService
        { private get; set; }

        [Inject]
        public TutorialStateService TutorialStateService
        { private get; set; }

        public void Execute()
        {
            HiddenObjectUIController.HideUI(true);
            SceneGestureController.ZoomOut();
            StartSceneResultSequence();
        }

        private void StartSceneResultSequence()
        {
            // Decided once before the chain starts, whereas the scene number and clue name are
            // read only when the animation step runs.
            var type = GetSceneCompleteType();

            this.HiddenObjectUIController.WaitForTextAnimationComplete()
                .ContinueWith(() =>
                    HiddenObjectSceneController.BlurAnimated()
                )
                .ContinueWith(() =>
                    SceneCompleteController.PlayAnimation(type, Session.Scene.Config.GetSceneNumber(), Session.CurrentClueName)
                )
                .ContinueWith(() =>
                    HandleDialogues()
                )
                .ContinueWith(() => TrackFunnelStep())
                .ContinueWith(() =>
                    SceneHighscoreController.ShowHighscore()
                )
                .ContinueWith(() =>
                    AchievementService.UpdateIncrementalAchievement<StarAchievement>()
                ).StartAndCatch();
        }

        private void TrackFunnelStep()
        {
            if(TutorialStateService.IsInGuidedFunnel())
            {
                TrackingService.TrackFunnel(FunnelTrackingStep.EorAnimationStart, false);
            }
        }

        /// <summary>
        /// Clue found wins over perfect: with both HasFoundClue and EarnsPerfectBonus true,
        /// ClueFound plays; with neither true, SceneCleared plays.
        /// </summary>
        private SceneCompleteController.SceneCompleteType GetSceneCompleteType()
        {
            if (Session.HasFoundClue)
                return SceneCompleteController.SceneCompleteType.ClueFound;
            else if (Session.EarnsPerfectBonus)
                return SceneCompleteController.SceneCompleteType.Perfect;
            else
                return SceneCompleteController.SceneCompleteType.SceneCleared;
        }

        /// <summary>
        /// Gives an empty coroutine when no clue was found, so the chain still has a step to
        /// continue from; otherwise injects and runs the after-round dialogue command.
        /// </summary>
        private IEnumerator HandleDialogues()
        {
            return !Session.HasFoundClue ? Coroutines.Coroutines.Empty() :
                    InjectionService.Inject<ShowDialogueAfterHOCommand>(
                        new ShowDialogueAfterHOCommand()
                    ).Execute();
        }

    }
}
