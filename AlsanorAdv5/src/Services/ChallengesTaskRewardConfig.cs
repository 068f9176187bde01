/*
 * One weighted task reward from JSON. Entries with the same difficulty form that difficulty's
 * reward table, and each is picked in proportion to its freq.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class ChallengesTaskRewardConfig
    {
        [JsonProperty("diff")]
        public ChallengeTaskDifficulty Difficulty;

        [JsonProperty("freq")]
        public int Frequency;

        [JsonProperty("reward")]
        public RewardConfig RewardConfig = new RewardConfig();
    }
}
