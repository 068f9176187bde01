/*
 * JSON config that maps the "mode_std" key to spot-the-difference tier settings.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class EventsConfig
    {
        [JsonProperty("mode_std")] public SpotTheDifferenceTierConfig[] SpotTheDifferenceConfig;
    }
}
