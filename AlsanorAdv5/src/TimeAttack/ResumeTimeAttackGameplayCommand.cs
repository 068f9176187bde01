/*
 * The round timer resumes; this is what the pause screen's resume button runs.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.TimeAttack
{
    public class ResumeTimeAttackGameplayCommand : ICommand
    {
        [Inject]
        public TimeAttackRoundTimerController RoundTimerController { get; set; }

        public void Execute()
        {
            RoundTimerController.Resume();
        }
    }
}
