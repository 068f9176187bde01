/*
 * Holds the JSON rewards array, which starts empty, so a missing key never leaves it null.
 */
namespace Alsanor.Adv5.Services {
    using Newtonsoft.Json;

    public class DailyLoginBonusConfig {
        [JsonProperty("rewards")]
        public RewardConfig[] DailyRewards = new RewardConfig[0];
    }
}
