/*
 * Drink feature settings from JSON, which CafeConfigService reads: refill and active times in
 * whole seconds, the drink cap per refill, the costs of an extra drink and of a cooldown skip, and
 * base rewards for recipient and sender.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class DrinksFeatureConfig
    {
        [JsonProperty("tutorial_drink")]
        public int TutorialDrinkId;

        [JsonProperty("refill_time")]
        public int RefillTime;

        [JsonProperty("drink_cost")]
        public CostConfig ExtraDrinkCost;

        [JsonProperty("recipient_reward")]
        public RewardConfig BaseRecipientReward;

        [JsonProperty("sender_reward")]
        public RewardConfig BaseSenderReward;

        [JsonProperty("active_time")]
        public int ActiveTime;

        [JsonProperty("max_per_refill")]
        public int MaxDrinksPerRefill;

        [JsonProperty("cooldown_skip_cost")]
        public CostConfig CooldownSkipCost;
    }
}
