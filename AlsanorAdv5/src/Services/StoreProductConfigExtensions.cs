using System.Linq;

namespace Alsanor.Adv5.Services
{
    public static class StoreProductConfigExtensions
    {
        /// <summary>
        /// The reward a sale shows off: the product's first iso item, else its first reward; null
        /// for a product without rewards.
        /// </summary>
        public static RewardConfig GetRewardToHighlight(this StoreProductConfig config)
        {
            var rewards = config.Rewards ?? new RewardConfig[0];
            return rewards.FirstOrDefault(reward => reward.IsRewardIso()) ?? rewards.FirstOrDefault();
        }
    }
}
