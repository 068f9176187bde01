/*
 * Sends analytics after a loyalty stamp. Each run sends one visit_friends collect_stamp event with
 * the required and collected counts. When a reward controller is present, it also sends a
 * claim_lt_reward event and an income event built on the reward controller's default tracking
 * parameters.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.ShrubLoyalty
{
    public class TrackShrubLoyaltyStampCommand : ICommand
    {
        [Inject] public ITrackingService TrackingService { private get; set; }
        [Inject] public VisitFriendsStateService VisitFriendsStateService { private get; set; }

        private readonly OptionalResult<RewardController> optionalRewardController;

        public TrackShrubLoyaltyStampCommand(
            OptionalResult<RewardController> optionalRewardController)
        {
            this.optionalRewardController = optionalRewardController;
        }

        public void Execute()
        {
            var requiredStampCount = VisitFriendsStateService.GetRequiredLoyaltyStampCount();
            // A progress of 0 is reported as a full card. With 5 stamps required and progress 0,
            // stamps_col is 5; with progress 3, it is 3.
            var stampsCollected = VisitFriendsStateService.State.LoyaltyProgress == 0
                ? requiredStampCount
                : VisitFriendsStateService.State.LoyaltyProgress;
            TrackStamp(stampsCollected, requiredStampCount);

            if (optionalRewardController.HasValue)
            {
                TrackRewardClaimed();
                TrackIncome(optionalRewardController.Value);
            }
        }

        private void TrackStamp(int stampsCollected, int stampsRequired)
        {
            var parameters = new Dictionary<string, object>();
            parameters.SafeAdd("user_action", "collect_stamp");
            parameters.SafeAdd("stamps_req", stampsRequired);
            parameters.SafeAdd("stamps_col", stampsCollected);
            TrackingService.Track("visit_friends", parameters);
        }

        private void TrackRewardClaimed()
        {
            var parameters = new Dictionary<string, object>();
            parameters.SafeAdd("user_action", "claim_lt_reward");
            TrackingService.Track("visit_friends", parameters);
        }

        /// <summary>
        /// Extends the reward's default tracking parameters with stype lt and stype2 set to the
        /// lowercased name of the reward config's Type.
        /// </summary>
        private void TrackIncome(RewardController rewardController)
        {
            var parameters = rewardController.DefaultTrackingParameters();
            parameters.SafeAdd("stype", "lt");
            parameters.SafeAdd("stype2", rewardController.Config.Type.ToString().ToLower());
            TrackingService.Track("income", parameters);
        }
    }
}
