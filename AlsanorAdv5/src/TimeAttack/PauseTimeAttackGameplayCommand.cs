/*
 * This command pauses the running round timer, then loads the pause scene additively over the
 * gameplay and displays it. When the timer is not active, nothing happens and no pause scene is
 * loaded.
 */
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.TimeAttack
{
    public class PauseTimeAttackGameplayCommand : ICommand
    {
        [Inject]
        public TimeAttackRoundTimerController RoundTimerController { get; set; }
        [Inject]
        public SceneLoader SceneLoader { get; set; }

        public void Execute()
        {
            if (!RoundTimerController.IsActive)
            {
                return;
            }

            RoundTimerController.Pause();

            // Additive mode keeps the paused gameplay scene loaded underneath the pause screen.
            Alsanor.Coroutines.Coroutines.ContinueWith(SceneLoader.Load<TimeAttackPauseController>(typeof(TimeAttackPauseRoot), LoadSceneMode.Additive, false), (controller) => {
                controller.Display();
            }).StartAndCatch();
        }
    }
}
