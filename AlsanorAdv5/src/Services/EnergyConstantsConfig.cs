using System.ComponentModel;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The energy constants of the config ("constants" → "energy").
    /// </summary>
    public class EnergyConstantsConfig
    {
        /// <summary>
        /// The energy offer a player gets for connecting to Facebook.
        /// </summary>
        [JsonProperty("fb_reward_tier")]
        public string FacebookRewardTierId;

        /// <summary>
        /// The energy offer a player gets for unlocking a new volume.
        /// </summary>
        [JsonProperty("volume_unlock_reward_tier")]
        public string VolumeUnlockRewardTierId;

        /// <summary>
        /// Minutes a scene energy discount lasts.
        /// </summary>
        [JsonProperty("scene_discount_duration")]
        public float SceneEnergyDiscountDuration;

        [JsonProperty("max_discounts_per_day")]
        public int MaxEnergyDiscountsPerDay;

        /// <summary>
        /// While the anniversary speed-up is on, energy refills this many times as fast.
        /// </summary>
        [DefaultValue(1)]
        [JsonProperty("anniversary_speedup")]
        public int AnniversarySpeedup = 1;

        [JsonProperty("anniversary_speedup_active")]
        public bool IsAnniversarySpeedupActive;
    }
}
