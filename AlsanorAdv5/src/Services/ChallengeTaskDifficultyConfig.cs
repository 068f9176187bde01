/*
 * Per-difficulty JSON settings: the difficulty key, the pips a task of that difficulty awards, and
 * its cooldown.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class ChallengeTaskDifficultyConfig
    {
        [JsonProperty("id")]
        public ChallengeTaskDifficulty Id;

        [JsonProperty("pips")]
        public int PipsAmount;

        [JsonProperty("cooldown")]
        public int Cooldown;
    }
}
