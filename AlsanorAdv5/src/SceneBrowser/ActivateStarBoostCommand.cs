/*
 * Activates a star boost. It first tracks the energy discount. One GameStateService.Save then
 * records the boost start, the star-booster scene discount and a full energy refill. Finally it
 * shows the one-bar energy reward screen for the maximum energy. The energy HUD controller's
 * updates are paused from before the save until that screen's Execute finishes.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.EnergyFullScreenReward;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SceneBrowser
{
    public class ActivateStarBoostCommand : ICommandAsync
    {
        public ActivateStarBoostCommand()
        {
        }

        [Inject]
        public IGameStateService GameStateService {private get; set; }
        
        [Inject]
        public StarBoostStateService StarBoostStateService {private get; set;}
        
        [Inject]
        public EnergyStateService EnergyStateService {private get; set;}
        
        [Inject]
        public InjectionService InjectionService {private get; set;}

        [Inject]
        public ConstantsConfigService ConstantsConfigService {private get; set; }
        
        [Inject]
        public ITrackingService TrackingService {private get; set;}

        [Inject]
        public HudViewControllerService HudViewControllerService {private get; set; }
        
        public IEnumerator Execute()
        {
            // Runs before the save, so the tracked discount values are the ones from before
            // activation.
            TrackEnergyDiscount();

            HudViewControllerService.GetController(ResourceType.Energy).PreventUpdate();
            GameStateService.Save(() =>
            {
                StarBoostStateService.ActivateStarBoost();
                EnergyStateService.SetScenesDiscountedByStarBooster();
                // Adds an amount equal to MaxEnergy, whatever the current energy is.
                EnergyStateService.AddEnergy(EnergyStateService.EnergyState.MaxEnergy);
            });

            var displayFullScreen = InjectionService.Inject(new EnergyFullScreenReward.DisplayEnergyFullScreenRewardCommand(EnergyRewardType.OneBar, EnergyStateService.EnergyState.MaxEnergy));
            // The energy HUD resumes only after the reward screen's enumerator ends.
            return displayFullScreen.Execute().ContinueWith(() =>
            {
                HudViewControllerService.GetController(ResourceType.Energy).ContinueUpdate();
            });
        }

        private void TrackEnergyDiscount()
        {
            var props = new Dictionary<string, object>
            {
                {"user_action", "starboost"},
                {"ei1", EnergyStateService.EnergyState.DiscountAmount},
                {"ei2", ConstantsConfigService.EnergyConstantsConfig.MaxEnergyDiscountsPerDay}
            };

            // "ei1" is the current discount amount and "ei2" the configured daily maximum of
            // energy discounts.
            TrackingService.Track("edisc", props);
        }
    }
}
