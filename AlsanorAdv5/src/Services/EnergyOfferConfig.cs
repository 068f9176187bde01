/*
 * Describes an energy purchase offer read from JSON, with extension methods that classify it. An
 * offer with a positive extend_by counts as an extension. An offer whose requires id is non-empty
 * depends on another extension.
 */
namespace Alsanor.Adv5.Services {
    using Newtonsoft.Json;

    public class EnergyOfferConfig {
        [JsonProperty("prod_id")]
        public string Id;

        [JsonProperty("refill")]
        public int Refill;

        [JsonProperty("cost")]
        public CostConfig Cost;

        [JsonProperty("extend_by")]
        public int ExtendByAmount;

        [JsonProperty("requires")]
        public string RequiredExtensionId;
    }

    public static class EnergyOfferConfigExtensions {
        public static bool IsEnergyExtension(this EnergyOfferConfig config) {
            // Zero or a negative amount means the offer is not an extension.
            return config.ExtendByAmount > 0;
        }

        public static bool RequiresEnergyExtension(this EnergyOfferConfig config) {
            return !string.IsNullOrEmpty(config.RequiredExtensionId);
        }

        /// <summary>
        /// Extension offers return "extension" and all others return an empty string. For example,
        /// extend_by 0 gives an empty string.
        /// </summary>
        public static string TrackingSubType(this EnergyOfferConfig config) {
            return !config.IsEnergyExtension() ? string.Empty : "extension";
        }
    }
}
