/*
 * Tutorial challenge settings from JSON: a challenge id, its task ids and a starting bonus.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class ChallengesTutorialConfig
    {
        [JsonProperty("ch_id")]
        public int ChallengeId;

        [JsonProperty("tasks")]
        public int[] TaskIds;

        [JsonProperty("bonus")]
        public int StartingBonus;
    }
}
