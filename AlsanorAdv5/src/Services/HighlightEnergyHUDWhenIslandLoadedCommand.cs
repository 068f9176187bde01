/*
 * Highlights the energy HUD once the island scene controller is ready. Execute starts a caught
 * coroutine that waits through an injected WaitForSceneControllerCommand for IslandController,
 * then calls HighlightHUD.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public class HighlightEnergyHUDWhenIslandLoadedCommand : ICommand
    {
        [Inject]
        public InjectionService InjectionService { private get; set; }
        [Inject]
        public PopupLoader PopupLoader { private get; set; }
        [Inject]
        public HudViewControllerService HudViewControllerService { private get; set; }
        
        public void Execute()
        {
            CoroutinesExtension.StartAndCatch(
                InjectionService.Inject(new WaitForSceneControllerCommand(typeof(IslandController))).Execute().ContinueWith(() =>
                {
                    HighlightHUD();
                }));
        }

        private void HighlightHUD()
        {
            // The highlight is skipped while the popup loader still has entries.
            if(PopupLoader.HasEntries()) { return; }
            // This is a direct cast, so the controller registered for ResourceType.Energy must be
            // an EnergyHudViewController or the cast throws.
            EnergyHudViewController controller = (EnergyHudViewController) HudViewControllerService.GetController(ResourceType.Energy);
            controller.Highlight();
        }
    }
}
