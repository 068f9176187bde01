/*
 * Claims the current daily login reward when a card's button is pressed, then shows or places it.
 * Execute pauses HUD updates and applies the claim inside a game state save. If a real reward
 * controller comes back, it records an income event, hides the truck, and runs either the
 * fullscreen reward command or the iso placement command. HUD updates resume when that coroutine
 * ends, or at once when nothing was claimed.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.DailyLoginBonus
{
    public class ClaimDailyLoginRewardCommand : ICommand
    {
        /// <summary>
        /// Reward image rect of the clicked card, handed to the fullscreen command as the start
        /// point for flying rewards.
        /// </summary>
        private readonly RectTransform cardRewardTransform;

        public ClaimDailyLoginRewardCommand(RectTransform cardRewardTransform)
        {
            this.cardRewardTransform = cardRewardTransform;
        }

        [Inject]
        public RewardControllerFactory RewardControllerFactory { private get; set; }

        [Inject]
        public DailyLoginBonusStateService DailyLoginBonusStateService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public HudViewControllerService HudViewControllerService { private get; set; }

        [Inject]
        public IslandIsometryController IslandIsometryController { private get; set; }

        [Inject]
        public DailyLoginBonusController DailyLoginBonusController { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }


        public void Execute()
        {
            DailyLoginBonusController.TrackClaimOrCompletion();
            HudViewControllerService.PreventUpdates();
            // Taken before ClaimReward runs, from the state's DayIndex at that moment.
            var isSpecialReward = DailyLoginBonusStateService.State.IsSpecialDay(DailyLoginBonusStateService.State.DayIndex);
            var rewardController = ClaimReward();
            // Null means GetCurrentRewardConfig had no value; both null and NullRewardController
            // take the else branch so the HUD is not left paused.
            if (rewardController != null && !(rewardController is NullRewardController))
            {
                TrackIncome(rewardController);
                InjectionService.Inject(new HideDailyLoginBonusTruckCommand()).Execute();
                // HUD updates resume only after the show or place coroutine finishes; its
                // cancelation token is created from the island scene root.
                ShowOrPlaceReward(rewardController, isSpecialReward)
                    .ContinueWith(() => { HudViewControllerService.ContinueUpdates(); })
                    .StartAndCatch(GameObjectCancelation.CreateCancelationToken(IslandIsometryController.SceneRoot));
            }
            else
            {
                HudViewControllerService.ContinueUpdates();
            }
        }

        private RewardController ClaimReward()
        {
            RewardController rewardController = null;
            // The state change and the reward's Claim run inside one Save call; the local stays
            // null when there is no current reward config.
            GameStateService.Save(() =>
            {
                var currentRewardConfig = DailyLoginBonusStateService.State.GetCurrentRewardConfig();
                if (currentRewardConfig.HasValue)
                {
                    DailyLoginBonusStateService.ClaimReward();
                    rewardController = RewardControllerFactory.Create(currentRewardConfig.Value);
                    rewardController.Claim();
                }
            });
            return rewardController;
        }

        private System.Collections.IEnumerator ShowOrPlaceReward(RewardController rewardController, bool isSpecialReward)
        {
            // Iso rewards go to placement on the island; every other type gets the fullscreen
            // reward, which also needs the card transform.
            return rewardController.Config.Type != RewardType.Iso ? 
                InjectionService.Inject(new ShowDailyLoginBonusFullScreenRewardCommand(rewardController, isSpecialReward, cardRewardTransform)).Execute() : 
                InjectionService.Inject(new PlaceDailyLoginBonusIsoCommand(rewardController)).Execute();
        }

        private void TrackIncome(RewardController rewardController)
        {
            var parameters = rewardController.DefaultTrackingParameters();
            // Adds the "stype" entry on top of the reward's default tracking parameters before
            // sending "income".
            parameters.SafeAdd("stype", "dlb");
            TrackingService.Track("income", parameters);
        }
    }
}
