/*
 * Visit friends tuning values read from JSON under snake_case keys. Each field's initializer and
 * its DefaultValue attribute carry the same value, so a key missing from the JSON leaves that
 * value in place.
 */
using System.ComponentModel;
using Newtonsoft.Json;
// ReSharper disable InconsistentNaming

namespace Alsanor.Adv5.Services
{
    public class VisitFriendsConstantsConfig
    {
        /// <summary>
        /// Refill and cleanup are counted in hours, and the fields below in days or as counts, as
        /// their names say.
        /// </summary>
        [DefaultValue(23)]
        [JsonProperty("shrub_refill")]
        public int ShrubRefillInHours = 23;
        
        [DefaultValue(22)]
        [JsonProperty("shrub_cleanup")]
        public int ShrubCleanupInHours = 22;
        
        [DefaultValue(10)]
        [JsonProperty("island_visitors_limit")]
        public int IslandVisitorsMaximumsUsersCount = 10;
        
        [DefaultValue(6)]
        [JsonProperty("placed_shrubs_limit")]
        public int PlcedShrubsMaximumCount = 6;
        
        [DefaultValue(3)]
        [JsonProperty("minimum_cleanup_days")]
        public int MinimumCleanupDaysCount = 3;
        
        [DefaultValue(2)] [JsonProperty("minimum_activity_days")]
        public int MinimumActivityDaysCount = 2;
        
        [DefaultValue(7)]
        [JsonProperty("free_shrub_days")]
        public int FreeShrubDaysCount = 7;
        
        /// <summary>
        /// It is stored as a float, so fractional percentages such as 12.5 can be configured.
        /// </summary>
        [DefaultValue(100f)]
        [JsonProperty("free_shrub_percentage")]
        public float FreeShrubPercentage = 100f;

        [DefaultValue("110")]
        [JsonProperty("free_shrub_id")]
        public string FreeShrubId = "110";
    }
}
