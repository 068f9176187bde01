/*
 * Maps the JSON keys stars and energy onto two integer fields through Newtonsoft.
 */
namespace Alsanor.Adv5.Services {
    using Newtonsoft.Json;

    public class AlsanorNetworkConstantsConfig {
        [JsonProperty("stars")]
        public int StarsRequired;

        [JsonProperty("energy")]
        public int EnergyThreshold;
    }
}
