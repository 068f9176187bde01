/*
 * Rewards a Facebook connection with energy. It fires for a logged-in player who is not on WebGL,
 * is past the tutorial and can still claim the reward, and then loads the connect success popup.
 * The popup callback hides the HUD and stops the energy view from updating. It then chains three
 * steps: showing the popup, claiming and saving the reward, and the full-screen energy reward
 * screen.
 */
using Alsanor.Coroutines;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.EnergyFullScreenReward;
using Alsanor.Adv5.FacebookConnect;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Shared
{
    public class FacebookConnectEnergyRewardTrigger : IFeatureTrigger
    {
        [Inject] public PopupLoader PopupLoader { private get; set; }
        [Inject] public IFacebookService FacebookService { private get; set; }
        [Inject] public SocialStateService SocialStateService { private get; set; }
        [Inject] public TutorialStateService TutorialStateService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public HudController HudController { private get; set; }
        [Inject] public EnergyOfferConfigService EnergyOfferConfigService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject] public HudViewControllerService HudViewControllerService { private get; set; }
        [Inject] public EnergyStateService EnergyStateService { private get; set; }
        [Inject] public ITrackingService TrackingService { private get; set; }

        public bool CanTrigger()
        {
            // The tutorial counts as unfinished only while the player is in it and not at the
            // season unlock step, so a player at that step can get the reward.
            var hasNotFinishedTutorial = TutorialStateService.IsInTutorial() && TutorialStateService.GetCurrentStep() != FunnelConstants.UnlockSeasonStep;

            return !FacebookService.IsWebGL()
                && !hasNotFinishedTutorial
                && FacebookService.IsLoggedIn()
                && SocialStateService.FacebookStateService.CanClaimFacebookReward();
        }

        public void Trigger()
        {
            PopupLoader.Load<FacebookConnectSuccessPopupRoot, FacebookConnectSuccessPopupController>(true, DisplayPopupAndClaimReward).StartAndCatch();
        }

        private IEnumerator DisplayPopupAndClaimReward(FacebookConnectSuccessPopupController controller)
        {
            // The reward tier id comes from the energy constants config, and this one config
            // object feeds both the claim step and the reward screen step.
            var energyOfferConfig = EnergyOfferConfigService.GetConfig(ConstantsConfigService.EnergyConstantsConfig.FacebookRewardTierId);

            HudController.Hide(false);
            // This is called before ClaimReward changes the energy total, so the energy view is
            // told not to update while the chain runs.
            HudViewControllerService.GetController(ResourceType.Energy).PreventUpdate();

            // Each step starts only after the previous one finishes: the popup display, then the
            // claim, then the reward screen.
            return controller.Display("title", true)
                .ContinueWith(() => ClaimReward(energyOfferConfig))
                .ContinueWith(() => ShowEnergyRewardScreen(energyOfferConfig));
        }

        private void ClaimReward(EnergyOfferConfig energyOfferConfig)
        {
            // Adding energy and marking the reward claimed happen in the same save block. With a
            // max energy of 50 and a Refill of 2, the player gets 100.
            GameStateService.Save(() => {
                var maxEnergy = EnergyStateService.EnergyState.MaxEnergy;
                var refillValue = maxEnergy * energyOfferConfig.Refill;
                EnergyStateService.AddEnergy(refillValue);
                SocialStateService.FacebookStateService.SetRewardClaimed();
            });

            TrackIncome(energyOfferConfig);

            // Forces the game state to be written at once, after the save block and the income
            // tracking.
            GameStateService.ForceSaveGameState();
        }

        private IEnumerator ShowEnergyRewardScreen(EnergyOfferConfig config)
        {
            var maxEnergy = EnergyStateService.EnergyState.MaxEnergy;
            // The reward type enum value is Refill minus one, so a Refill of 1 maps to enum value
            // 0. The amount shown is Refill times the max energy read after the claim.
            return InjectionService.Inject(new DisplayEnergyFullScreenRewardCommand((EnergyRewardType)(config.Refill - 1), config.Refill * maxEnergy, false)).Execute();
        }

        private void TrackIncome(EnergyOfferConfig config)
        {
            var maxEnergy = EnergyStateService.EnergyState.MaxEnergy;
            // Recomputes the amount ClaimReward added, max energy times Refill, for the income
            // event's quantity.
            var refillValue = maxEnergy * config.Refill;

            TrackingService.Track("income", new Dictionary<string, object> {
                { "stype", "fb" },
                { "stype2", "connect" },
                { "currency", ResourceType.Energy.ToString().ToLower() },
                { "qty", refillValue },
            });
        }
    }
}
