/*
 * One challenge from JSON: its id, the pips it requires, and a reward that stays a new
 * RewardConfig when the JSON omits it.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class ChallengeConfig
    {
        [JsonProperty("id")]
        public int Id;

        [JsonProperty("pips_req")]
        public int RequiredPips;

        [JsonProperty("reward")]
        public RewardConfig RewardConfig = new RewardConfig();
    }
}
