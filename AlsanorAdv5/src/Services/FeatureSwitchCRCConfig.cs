/*
 * Maps the JSON enabled flag to IsEnabled, which is false by default.
 */
namespace Alsanor.Adv5.Services {
    using Newtonsoft.Json;
    using System.ComponentModel;            

    public class FeatureSwitchCRCConfig {
        [JsonProperty("enabled")]
        [DefaultValue(false)]
        public bool IsEnabled;
    }
}
