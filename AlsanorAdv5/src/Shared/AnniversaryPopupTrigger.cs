/*
 * Decides when the anniversary popup may open and opens it through the popup loader. The
 * feature-trigger caller is expected to check CanTrigger before it calls Trigger.
 */
using Alsanor.Adv5.Anniversary;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Shared
{
    public class AnniversaryPopupTrigger : IFeatureTrigger
    {
        [Inject] public PopupLoader PopupLoader { private get; set; }
        [Inject] public CacheStateService CacheStateService { private get; set; }
        [Inject] public TutorialStateService TutorialStateService { private get; set; }
        [Inject] public EnergyStateService EnergyStateService { private get; set; }

        public bool CanTrigger()
        {
            // Being in the tutorial at the unlock-season step does not block the popup, but any
            // other tutorial step does.
            var inOtherTutorialStep = TutorialStateService.IsInTutorial() &&
                                      TutorialStateService.GetCurrentStep() != FunnelConstants.UnlockSeasonStep;
            // All three conditions must hold: no other tutorial step is active, energy is full,
            // and the cached LastAnniversaryPopup still equals AnniversaryConstants.DefaultDate.
            return !inOtherTutorialStep && EnergyStateService.IsFullEnergy() &&
                   CacheStateService.State.LastAnniversaryPopup == AnniversaryConstants.DefaultDate;
        }

        public void Trigger()
        {
            // The controller's Init runs as the callback passed to Load, and StartAndCatch starts
            // the load.
            PopupLoader.Load<AnniversaryPopupRoot, AnniversaryPopupController>(true,
                controller => controller.Init()).StartAndCatch();
        }
    }
}
