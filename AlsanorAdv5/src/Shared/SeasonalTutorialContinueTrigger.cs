/*
 * Fires while the tutorial state's continue-seasonal-tutorial flag is set. Triggering only clears
 * the flag, so it fires once each time the flag is set.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Shared
{
    public class SeasonalTutorialContinueTrigger : IFeatureTrigger
    {
        [Inject] public TutorialStateService TutorialStateService { private get; set; }

        public bool CanTrigger()
        {
            return TutorialStateService.ContinueWithSeasonalTutorial;
        }

        public void Trigger()
        {
            TutorialStateService.ContinueWithSeasonalTutorial = false;
        }
    }
}
