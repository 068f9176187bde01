/*
 * Carries the configuration's version string from the "config_version" key.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class ConfigVersion
    {
        [JsonProperty("config_version")]
        public string Version;
    }
}
