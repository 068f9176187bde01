/*
 * Holds the one time-limited sale offer the player may have, with its product, end time and next
 * reminder time, and checks these times against a supplied now. A sale is active strictly before
 * EndTime and is in its last-chance window for LastChanceInHours after that, so at any instant it
 * is in at most one of the two phases.
 */
using System;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class HolidaySaleState
    {
        public const int LastChanceInHours = 24;
        public const int NextReminderInHours = 24;

        [JsonProperty("id")]
        private string id;
        [JsonProperty("prod_id")]
        private string productId;
        /// <summary>
        /// Both times go through UnixDateTimeConverter, so they are stored as Unix timestamps in
        /// JSON.
        /// </summary>
        [JsonProperty("reminder")] [JsonConverter(typeof(UnixDateTimeConverter))]
        private DateTime nextReminderTime;
        [JsonProperty("end")] [JsonConverter(typeof(UnixDateTimeConverter))]
        private DateTime endTime;

        [JsonIgnore]
        public string Id
        {
            get => id;
            set {
                Assert.InWriteMode();
                id = value;
            }
        }

        [JsonIgnore]
        public string ProductId
        {
            get => productId;
            set {
                Assert.InWriteMode();
                productId = value;
            }
        }

        [JsonIgnore]
        public DateTime NextReminderTime
        {
            get => nextReminderTime;
            set {
                Assert.InWriteMode();
                nextReminderTime = value;
            }
        }

        [JsonIgnore]
        public DateTime EndTime
        {
            get => endTime;
            set {
                Assert.InWriteMode();
                endTime = value;
            }
        }
    }

    public static class HolidaySaleStateExtensions
    {
        public static TimeSpan GetTimeLeft(this HolidaySaleState holidaySale, DateTime now)
        {
            return holidaySale.EndTime - now;
        }

        public static bool IsActive(this HolidaySaleState holidaySale, DateTime now)
        {
            return now < holidaySale.EndTime;
        }

        public static bool IsActiveAndPassedReminder(this HolidaySaleState holidaySale, DateTime now)
        {
            return holidaySale.IsActive(now) && now > holidaySale.NextReminderTime;
        }

        /// <summary>
        /// True only after the end, and only for 24 hours. With EndTime at 12:00, now at 13:00
        /// gives true, and now at 12:00 the next day gives false.
        /// </summary>
        public static bool IsLastChance(this HolidaySaleState holidaySale, DateTime now)
        {
            return !holidaySale.IsActive(now) && now < holidaySale.EndTime.AddHours(HolidaySaleState.LastChanceInHours);
        }
    }
}
