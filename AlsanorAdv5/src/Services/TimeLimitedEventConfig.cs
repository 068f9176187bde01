/*
 * Root of the time-limited event config: the event list, and token-event variant settings keyed by
 * the variant name each event's variant field refers to.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class TimeLimitedEventConfig
    {
        [JsonProperty("events")] public List<TimeLimitedEventInstanceConfig> EventList = new List<TimeLimitedEventInstanceConfig>();
        
        [JsonProperty("token_event")]
        public Dictionary<string, TimeLimitedEventTokenVariantConfig> TokenVariantConfigs = new Dictionary<string, TimeLimitedEventTokenVariantConfig>();
    }

    public static class TimeLimitedEventConfigExtensions
    {
        public static TimeLimitedEventTokenVariantConfig GetTokenEventVariantConfig(
            this TimeLimitedEventConfig config, string variant)
        {
            // Throws KeyNotFoundException for a variant with no entry, and ArgumentNullException
            // for a null name.
            return config.TokenVariantConfigs[variant];
        }
    }
}
