/*
 * Skips the highscore display and, for players still in the guided funnel, records the
 * end-of-round animation skip as a funnel step.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.HiddenObject
{
    public class SkipHighScoreCommand : ICommand
    {
        [Inject]
        public SceneHighscoreController SceneHighscoreController
        { private get; set; }

        [Inject]
        public ITrackingService TrackingService
        { private get; set; }

        [Inject]
        public TutorialStateService TutorialStateService
        { private get; set; }

        public void Execute()
        {
            SceneHighscoreController.Skip();

            if (TutorialStateService.IsInGuidedFunnel())
            {
                // Passes true, where the animation-start step in ShowSceneFinishedCommand passes
                // false.
                TrackingService.TrackFunnel(FunnelTrackingStep.EorAnimationSkip, true);
            }
        }
    }
}
