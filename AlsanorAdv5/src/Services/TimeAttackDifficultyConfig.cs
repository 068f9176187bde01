/*
 * One time-attack tier's difficulty items, with a helper for the largest.
 */
using System.Linq;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class TimeAttackDifficultyConfig
    {
        [JsonProperty("tier")] public int Tier;

        [JsonProperty("items")] public int[] Items = new int[0];
    }

    public static class TimeAttackDifficultyConfigExtensions
    {
        public static int GetMaxDifficulty(this TimeAttackDifficultyConfig config)
        {
            // Max throws InvalidOperationException on an empty Items array, the default when the
            // key is absent; [2, 5, 3] gives 5.
            return config.Items.Max();
        }
    }
}
