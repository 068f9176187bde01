/*
 * One tip shop item from JSON: its id, whether it can be bought only once, the stars needed to
 * unlock it, its cost and its reward.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class TipShopItemConfig
    {
        [JsonProperty("id")]
        public int Id;

        [JsonProperty("once")]
        public bool CanBeBoughtOnce;

        [JsonProperty("stars")]
        public int StarsRequirement;

        [JsonProperty("cost")]
        public CostConfig Cost;

        [JsonProperty("reward")]
        public RewardConfig RewardConfig = new RewardConfig();

        /// <summary>
        /// Reward defaults to a new RewardConfig, so its Type can still be read when the JSON omits
        /// reward.
        /// </summary>
        public override string ToString()
        {
            return $"Shop id: {Id}, Reward type: {RewardConfig.Type}";
        }
    }
}
