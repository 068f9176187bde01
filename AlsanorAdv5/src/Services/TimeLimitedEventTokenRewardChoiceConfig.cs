/*
 * One milestone's reward choice between options a and b, read from JSON.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.Services
{
    public class TimeLimitedEventTokenRewardChoiceConfig
    {
        [JsonProperty("a")] public RewardConfig RewardA;

        [JsonProperty("b")] public RewardConfig RewardB;

        public IEnumerable<RewardConfig> GetRewardConfigs(string chosenReward = null)
        {
            switch (chosenReward)
            {
                case "a":
                    // An explicit choice returns only that reward; nulls are filtered, so a
                    // missing one gives an empty sequence.
                    return new[] {RewardA}.Where(Alsanor.Core.Extensions.AssertExtensions.IsNotNull);
                case "b":
                    return new[] {RewardB}.Where(Alsanor.Core.Extensions.AssertExtensions.IsNotNull);
                default:
                    // Null or any other string returns both; with b absent this yields just
                    // RewardA.
                    return new[] {RewardA, RewardB}.Where(Alsanor.Core.Extensions.AssertExtensions.IsNotNull);
            }
        }
        
        // Maps list index to reward ids (a, b)
        public static string GetRewardConfigId(int index)
        {
            // Index 1 maps to b; 0 and any other index, even out of range, fall back to a.
            return index == 1 ? "b" : "a";
        }
    }
}
