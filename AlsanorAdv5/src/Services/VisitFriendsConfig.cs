/*
 * Settings for friend visits: shrub gifting timings and limits, and a loyalty reward with its
 * stamp requirement. Both arrive as JSON arrays of which only the first element is used; field
 * initializers supply the defaults when a key is absent.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class LoyaltyConfig
    {
        [JsonProperty("reward")] public RewardConfig RewardConfig;
        
        [DefaultValue(10)][JsonProperty("req")] public int StampsRequired = 10;
    }

    public class ShrubGiftingConfig
    {
        [DefaultValue(23)][JsonProperty("shrub_refill")] public int ShrubRefillInHours = 23;

        [DefaultValue(22)][JsonProperty("shrub_cleanup")]
        public int ShrubPlacementCooldownInHours = 22;

        [DefaultValue(10)][JsonProperty("island_visitors_limit")] public int IslandVisitorsMax = 10;

        [DefaultValue(20)][JsonProperty("minimum_cleanup_days")] public int MinimumCleanupDaysCount = 20;
    }

    public class VisitFriendsConfig
    {
        [JsonProperty("shrubs")] ShrubGiftingConfig[] shrubGiftingConfig;

        [JsonProperty("loyalty")] LoyaltyConfig[] loyaltyConfig;

        /// <summary>
        /// Throws IndexOutOfRangeException for an empty array and NullReferenceException when the
        /// key was missing.
        /// </summary>
        public ShrubGiftingConfig ShrubGiftingConfig => shrubGiftingConfig[0];

        public LoyaltyConfig LoyaltyConfig => loyaltyConfig[0];
    }
}
