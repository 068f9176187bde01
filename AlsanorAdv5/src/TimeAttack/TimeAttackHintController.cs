/*
 * Time-attack hint controller whose hint button runs an injected ShowHintCommand.
 */
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.TimeAttack
{
    public class TimeAttackHintController : HintController
    {
        protected override void OnHintButton()
        {
            InjectionService.Inject<ShowHintCommand>(new ShowHintCommand())
                .Execute();
        }
    }
}
