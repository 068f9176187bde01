/*
 * Maps the JSON timeout in seconds, which stays 30 when the key is absent.
 */
namespace Alsanor.Adv5.Services {
    using Newtonsoft.Json;
    using System.ComponentModel;

    public class VideoAdConstantConfig {
        [JsonProperty("timeout")]
        [DefaultValue(30f)]
        public float RequestTimeoutInSeconds = 30f;
    }
}
