/*
 * JSON-mapped heart shop item with id, repeat flag, required chapter, cost and reward.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services {
    public class HeartShopItemConfig {
        [JsonProperty("id")]
        public string Id;

        [JsonProperty("repeatable")]
        public bool IsRepeatable;
        
        [JsonProperty("ch_req")]
        public int ChapterRequired;
        
        [JsonProperty("cost")]
        public CostConfig Cost;

        /// <summary>
        /// Keeps a new RewardConfig when the JSON has no reward key.
        /// </summary>
        [JsonProperty("reward")]
        public RewardConfig RewardConfig = new RewardConfig(); 
    }
}
