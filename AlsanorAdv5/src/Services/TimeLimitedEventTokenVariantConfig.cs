/*
 * Token-event variant settings from JSON: how tokens are earned from play and tasks, the milestone
 * thresholds and the reward choice per milestone. The extensions turn a token progress value into
 * the rewards of the milestones it has reached, linking thresholds to rewards by list position.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class TimeLimitedEventTokenVariantConfig
    {
        [JsonProperty("ho")] public bool IsTokenFromHo;

        // How many tokens should the player be able to get from playing.
        [JsonProperty("rate")] public float TokenPlayRate;

        // How much Token value is given for played levels
        [JsonProperty("amount")] public int TokenPlayValue;

        [JsonProperty("task")] public bool IsTokenFromTask;

        // token value per task
        [JsonProperty("per_task")] public List<int> TokensPerTaskDifficulty = new List<int>();

        [JsonProperty("milestones")] public List<int> TokenMilestoneThresholds = new List<int>();

        /// <summary>
        /// Keys are milestone indices as strings: "0" for the first threshold, "1" for the next,
        /// and so on.
        /// </summary>
        [JsonProperty("rewards")] public Dictionary<string, TimeLimitedEventTokenRewardChoiceConfig> MilestoneRewardConfigs = new Dictionary<string, TimeLimitedEventTokenRewardChoiceConfig>();
    }

    public static class TimeLimitedEventTokenVariantConfigExtensions
    {
        public static int GetMaxTokensToBeCollected(this TimeLimitedEventTokenVariantConfig config)
        {
            // Returns the last threshold, not the largest, and throws InvalidOperationException
            // when the list is empty.
            return config.TokenMilestoneThresholds.Last();
        }

        public static List<TimeLimitedEventTokenRewardChoiceConfig> GetRewardsAvailable(
            this TimeLimitedEventTokenVariantConfig config, int progress)
        {
            var rewards = new List<TimeLimitedEventTokenRewardChoiceConfig>();
            
            foreach (var index in config.GetRewardsAvailableByIndex(progress))
            {
                // A reached milestone with no entry under its index key throws
                // KeyNotFoundException.
                rewards.Add(config.MilestoneRewardConfigs[index.ToString()]);
            }

            return rewards;
        }

        static List<int> GetRewardsAvailableByIndex(
            this TimeLimitedEventTokenVariantConfig config, int progress)
        {
            var indices = new List<int>();
            
            for (var i = 0; i < config.TokenMilestoneThresholds.Count; i++)
            {
                // Each threshold is checked on its own and reaching one exactly counts; thresholds
                // [10, 25, 50] with progress 30 give indices 0 and 1.
                if(progress >= config.TokenMilestoneThresholds[i])
                {
                    indices.Add(i);
                }
            }

            return indices;
        }
    }
}
