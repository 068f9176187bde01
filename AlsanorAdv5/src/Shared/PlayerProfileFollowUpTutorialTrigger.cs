/*
 * Starts the player profile tutorial command for its follow-up part. It needs the profile tutorial
 * state to be NeedsFollowUp, the current HUD to be the island HUD, and a flower resource view
 * controller to be registered.
 */
using Alsanor.Coroutines;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Shared
{
    public class PlayerProfileFollowUpTutorialTrigger : IFeatureTrigger
    {
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public HudViewControllerService HudViewControllerService { private get; set; }
        [Inject] public HudController HudController { private get; set; }
        [Inject] public TutorialStateService TutorialStateService { private get; set; }

        public bool CanTrigger()
        {
            var playerProfileTutorialState = TutorialStateService.GetPlayerProfileTutorialState();
            var needsFollowUp = playerProfileTutorialState == PlayerProfileTutorialState.NeedsFollowUp;
            var shouldTrigger = needsFollowUp && HudController.CurrentHudType() == HudGroupType.Island;
            // The flower controller check runs only after the tutorial state and HUD checks pass.
            return shouldTrigger && HudViewControllerService.HasController(ResourceType.Flower);
        }

        public void Trigger()
        {
            InjectionService.Inject(new StartPlayerProfileTutorialCommand()).Execute();
        }
    }
}
