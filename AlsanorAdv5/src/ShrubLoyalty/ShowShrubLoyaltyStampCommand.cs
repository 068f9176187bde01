/*
 * Plays the loyalty card sequence after a friend visit. When a reward controller is present it
 * runs ShowReward, the completed card and energy flight; otherwise it runs ShowStamp. Execute
 * returns the coroutine unstarted for the caller to run.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.ShrubLoyalty
{
    public class ShowShrubLoyaltyStampCommand : ICommandAsync
    {
        [Inject] public ShrubLoyaltyController ShrubLoyaltyController { private get; set; }

        private readonly OptionalResult<RewardController> optionalRewardController;

        public ShowShrubLoyaltyStampCommand(
            OptionalResult<RewardController> optionalRewardController)
        {
            this.optionalRewardController = optionalRewardController;
        }

        public IEnumerator Execute()
        {
            return !optionalRewardController.HasValue
                ? ShrubLoyaltyController.ShowStamp()
                : ShrubLoyaltyController.ShowReward();
        }
    }
}
