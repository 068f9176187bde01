using System;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Energy pays for scenes and refills by one every SecondsPerEnergy up to MaxEnergy; LastRefill
    /// is the time the last refill step was counted. SceneDiscount is when the scene discount
    /// started, DiscountAmount how many discounts were used on DiscountDay.
    /// </summary>
    public class EnergyState
    {
        [JsonProperty("current")]
        public int CurrentEnergy { get; set; }

        [JsonProperty("max")]
        public int MaxEnergy { get; set; }

        [JsonProperty("seconds_per_energy")]
        public int SecondsPerEnergy { get; set; }

        [JsonProperty("scene_cost")]
        public int EnergyPerScene { get; set; }

        [JsonProperty("last_refill")]
        public DateTime LastRefill { get; set; } = DateTime.MinValue;

        [JsonProperty("scene_discount")]
        public DateTime SceneDiscount { get; set; } = DateTime.MinValue;

        [JsonProperty("discount_amount")]
        public int DiscountAmount { get; set; }

        [JsonProperty("discount_day")]
        public DateTime DiscountDay { get; set; } = DateTime.MinValue;
    }
}
