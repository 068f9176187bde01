/*
 * Describes one scheduled event as deserialized from JSON, with extensions for its time windows.
 * Start and end arrive as Unix timestamps; when local_time is set they are treated as local times,
 * so IsAvailable compares them with the scheduler's local clock and the Utc getters convert them.
 * IsAvailable counts the span from the preview start to the cooldown end as available.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public class TimeLimitedEventInstanceConfig
    {
        [JsonProperty("uid")] public string Uid;

        [JsonProperty("type")] public string EventType;

        [JsonProperty("variant")] public string EventVariant;

        [JsonProperty("wip")] public bool IsWorkInProgress;

        [JsonProperty("local_time")] public bool IsUsingLocalTime;

        [JsonProperty("preview")] public int PreviewDurationInHours;

        [JsonProperty("start")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime StartTime;

        [JsonProperty("end")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime EndTime;

        [JsonProperty("cooldown")] public int CooldownInHours;

        // Variant Configs, loaded after deserliazation
        [JsonIgnore] public OptionalResult<TimeLimitedEventTokenVariantConfig> TokenVariantConfig { get; set; }
    }

    public static class TimeLimitedEventInstanceConfigExtension
    {
        public static DateTime GetStartTimeUtc(this TimeLimitedEventInstanceConfig config)
        {
            return config.IsUsingLocalTime ? config.StartTime.FromLocalToUtc() : config.StartTime;
        }

        public static DateTime GetEndTimeUtc(this TimeLimitedEventInstanceConfig config)
        {
            return config.IsUsingLocalTime ? config.EndTime.FromLocalToUtc() : config.EndTime;
        }

        public static System.Collections.Generic.IEnumerable<TimeLimitedEventInstanceConfig> GetEventsForEnvironment(
            this TimeLimitedEventConfig config)
        {
            // Outside CI, events marked wip are dropped; CI builds see every event.
            return AppEnvironment.GetCurrent() != AppEnvironment.CI
                ? config.EventList.Where(e => !e.IsWorkInProgress)
                : config.EventList;
        }

        public static bool IsAvailable(this TimeLimitedEventInstanceConfig config,
            IScheduler scheduler)
        {
            var now = config.IsUsingLocalTime ? scheduler.LocalNow : scheduler.UtcNow;

            // Example: start 10:00, end 12:00, preview 2 and cooldown 1 make the event available
            // from 08:00 up to, but not including, 13:00.
            if (now >= config.GetPreviewStartTime() && now < config.GetCooldownEndTime())
            {
                return true;
            }

            // With non-negative preview and cooldown hours this window lies inside the one above,
            // so it decides only when one of them is negative.
            return now >= config.StartTime && now < config.EndTime;
        }

        public static DateTime GetPreviewStartTime(this TimeLimitedEventInstanceConfig config) =>
            config.StartTime.AddHours(-config.PreviewDurationInHours);

        public static DateTime GetCooldownEndTime(this TimeLimitedEventInstanceConfig config) =>
            config.EndTime.AddHours(config.CooldownInHours);

        public static bool IsTokenVariant(this TimeLimitedEventInstanceConfig config) =>
            config.TokenVariantConfig.HasValue;
    }
}
