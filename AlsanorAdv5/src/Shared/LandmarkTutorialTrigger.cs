/*
 * Starts the landmark tutorial command when the player has not seen the landmark tutorial and the
 * iso item state reports a newly unlocked landmark.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Shared
{
    internal class LandmarkTutorialTrigger : IFeatureTrigger
    {
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public TutorialStateService TutorialStateService { private get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }

        public bool CanTrigger()
        {
            return !TutorialStateService.HasSeenLandmarkTutorial() && IsoItemStateService.GetNewUnlockedLandmark().HasValue;
        }

        public void Trigger()
        {
            InjectionService.Inject(new StartLandmarkTutorialCommand()).Execute();
        }
    }
}
