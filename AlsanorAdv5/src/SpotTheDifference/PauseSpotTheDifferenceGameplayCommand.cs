/*
 * Pauses a running round by pausing hints and the round timer, then loads the pause scene
 * additively and displays its controller. ResumeSpotTheDifferenceGameplayCommand undoes both
 * pauses.
 */
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class PauseSpotTheDifferenceGameplayCommand : ICommand
    {
        [Inject]
        public SpotTheDifferenceRoundTimerController RoundTimerController { get; set; }
        [Inject]
        public SpotTheDifferenceHintController HintController { get; set; }
        [Inject]
        public SceneLoader SceneLoader { get; set; }

        public void Execute()
        {
            // If the round timer is inactive, nothing is paused and no pause screen is loaded.
            if (!RoundTimerController.IsActive)
            {
                return;
            }

            HintController.Pause();
            RoundTimerController.Pause();

            SceneLoader.Load<SpotTheDifferencePauseController>(typeof(SpotTheDifferencePauseRoot),
                    sceneMode: UnityEngine.SceneManagement.LoadSceneMode.Additive)
                .ContinueWith(controller => { controller.Display(); })
                .StartAndCatch();
        }
    }
}
