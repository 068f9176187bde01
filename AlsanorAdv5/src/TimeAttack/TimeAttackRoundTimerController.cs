/*
 * After the base timeout handling, a round timeout also runs the command that finishes the time
 * attack round.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.TimeAttack
{
    public class TimeAttackRoundTimerController : RoundTimerController
    {
        protected override void Timeout()
        {
            base.Timeout();
            InjectionService.Inject(new FinishTimeAttackCommand()).Execute();
        }
    }
}
