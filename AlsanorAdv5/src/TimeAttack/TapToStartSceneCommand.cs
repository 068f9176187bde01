/*
 * The tap-to-start controller is switched to accept touches.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.TimeAttack
{
    public class TapToStartSceneCommand : ICommand
    {
        [Inject]
        public TimeAttackTapToStartController TapToStartController { get; set; }

        public void Execute()
        {
            TapToStartController.AcceptTouches();
        }
    }
}
