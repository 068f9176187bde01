/*
 * Extends the shared pause controller. Resuming also resumes hints and the round timer, and
 * quitting first finishes scoring and logs the scene id.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class SpotTheDifferencePauseController : PauseController<SpotTheDifferencePauseController, SpotTheDifferencePauseRoot>
    {
        [Inject]
        public SpotTheDifferenceSession Session { private get; set; }
        [Inject]
        public SceneScoring SceneScoring { private get; set; }

        protected override void OnResumeButton()
        {
            base.OnResumeButton();
            
            // The resume command runs after the base resume handling.
            InjectionService.Inject(new ResumeSpotTheDifferenceGameplayCommand()).Execute();
        }

        protected override void OnQuitButton()
        {
            // Scoring is finished and the breadcrumb is logged before the base quit handling runs.
            SceneScoring.Finish();
            ErrorAnalyticsService.AddBreadcrumb($"quit spot the difference: {Session.SceneConfig.SceneId}");
            
            base.OnQuitButton();
        }
    }
}
