/*
 * Resumes a paused round by resuming hints and the round timer, undoing
 * PauseSpotTheDifferenceGameplayCommand. The pause controller runs it from its resume button.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class ResumeSpotTheDifferenceGameplayCommand : ICommand
    {
        [Inject]
        public SpotTheDifferenceRoundTimerController RoundTimerController { get; set; }
        [Inject]
        public SpotTheDifferenceHintController HintController { get; set; }

        public void Execute()
        {
            HintController.Resume();
            RoundTimerController.Resume();
        }
    }
}
