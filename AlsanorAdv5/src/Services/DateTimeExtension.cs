using System;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Unix time conversions. Timestamps are UTC; a local DateTime is converted to UTC first, and
    /// DateTimes made from timestamps are UTC.
    /// </summary>
    public static class DateTimeExtension
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Whole seconds since 1970-01-01 UTC (fractions are cut off).
        /// </summary>
        public static long ToUnixTimestamp(this DateTime date)
        {
            return (long) Math.Floor((ToUtc(date) - Epoch).TotalSeconds);
        }

        public static DateTime FromUnixTimestamp(this long timestamp)
        {
            return Epoch.AddSeconds(timestamp);
        }

        public static DateTime FromUnixTimestamp(this double timestamp)
        {
            return Epoch.AddSeconds(timestamp);
        }

        /// <summary>
        /// A timestamp in seconds as ticks (tenths of microseconds).
        /// </summary>
        public static long ToTicks(this double timestamp)
        {
            return (long) (timestamp * TimeSpan.TicksPerSecond);
        }

        /// <summary>
        /// Microseconds since 1970-01-01 UTC.
        /// </summary>
        public static long ToUnixTimestampInMicroSeconds(this DateTime date)
        {
            return (ToUtc(date) - Epoch).Ticks / (TimeSpan.TicksPerMillisecond / 1000);
        }

        public static DateTime FromUnixTimestampInMicroSeconds(this long timestamp)
        {
            return Epoch.AddTicks(timestamp * (TimeSpan.TicksPerMillisecond / 1000));
        }

        /// <summary>
        /// Reads the date as the device's local time and gives the same moment in UTC.
        /// </summary>
        public static DateTime FromLocalToUtc(this DateTime date)
        {
            return DateTime.SpecifyKind(date, DateTimeKind.Local).ToUniversalTime();
        }

        private static DateTime ToUtc(DateTime date)
        {
            return date.Kind == DateTimeKind.Local ? date.ToUniversalTime() : DateTime.SpecifyKind(date, DateTimeKind.Utc);
        }
    }
}
