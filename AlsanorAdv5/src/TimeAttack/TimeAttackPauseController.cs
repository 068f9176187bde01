/*
 * This is the time-attack pause screen. Resume runs the base behaviour and then the resume command
 * to restart the round timer. Quit finishes scoring and logs a breadcrumb with the scene id before
 * the base quit runs.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.TimeAttack
{
    public class TimeAttackPauseController : PauseController<TimeAttackPauseController, TimeAttackPauseRoot>
    {
        [Inject]
        public TimeAttackSession Session { private get; set; }
        [Inject]
        public SceneScoring SceneScoring { private get; set; }

        protected override void OnResumeButton()
        {
            base.OnResumeButton();
            this.InjectionService.Inject(new ResumeTimeAttackGameplayCommand()).Execute();
        }

        /// <summary>
        /// Scoring is finished and the breadcrumb logged before base.OnQuitButton, so both happen
        /// before whatever the base quit does.
        /// </summary>
        protected override void OnQuitButton()
        {
            this.SceneScoring.Finish();
            this.ErrorAnalyticsService.AddBreadcrumb($"quit time attack: {Session.SceneConfig.SceneId}");
            base.OnQuitButton();
        }
    }

    public class TimeAttackPauseRoot : PauseRoot<TimeAttackPauseRoot, TimeAttackPauseController>
    {
    }
}
