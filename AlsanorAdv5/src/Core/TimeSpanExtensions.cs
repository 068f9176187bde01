using System;

namespace Alsanor.Adv5.Core
{
    public static class TimeSpanExtensions
    {
        public const long TicksPerMicrosecond = 10;

        /// <summary>
        ///     Formats a TimeSpan into a right size string
        ///     <br />
        ///     For example: a TimeSpan that holds 1 Day, 1 Hour and 42 Seconds returns a string {01d 01h}
        ///     <br />
        ///     Another, TimeSpan with 1 Hour, 12 Minutes (42 seconds) will return a string {01h 12m}
        ///     <br />
        ///     Only two improtant factors will be displayed always
        /// </summary>
        public static string ToLocalizedFormattedString(this TimeSpan timeSpan, string localizedDays,
            string localizedHours, string localizedMinutes, string localizedSeconds)
        {
            // Only the two largest units are shown, e.g. 1 day 1 hour 42 seconds gives "01d 01h"
            // and the seconds are dropped.
            if (timeSpan.Days > 0)
            {
                return string.Format("{0:d2}{1} {2:d2}{3}", timeSpan.Days, localizedDays, timeSpan.Hours,
                    localizedHours);
            }

            if (timeSpan.Hours > 0)
            {
                return string.Format("{0:d2}{1} {2:d2}{3}", timeSpan.Hours, localizedHours, timeSpan.Minutes,
                    localizedMinutes);
            }

            if (timeSpan.Minutes > 0)
            {
                return string.Format("{0:d2}{1} {2:d2}{3}", timeSpan.Minutes, localizedMinutes, timeSpan.Seconds,
                    localizedSeconds);
            }

            // Below one minute only seconds are shown, and a zero span gives "00" followed by the
            // seconds label.
            return string.Format("{0:d2}{1}", timeSpan.Seconds, localizedSeconds);
        }

        /// <summary>
        ///     Formats a TimeSpan into a right size string, with : separators
        ///     <br />
        ///     For example: a TimeSpan that holds 1 Day, 1 Hour, 42 minutes and 59 seconds returns a string {01:01:42:59}
        ///     <br />
        ///     Another, TimeSpan with 1 Hour, 12 Minutes (42 seconds) will return a string {01:12:42}
        /// </summary>
        /// <param name="positions">Maximum displayed units</param>
        public static string ToSimpleFormattedString(this TimeSpan timeSpan, int positions)
        {
            //positions enum
            //2 - min:sec
            //3 - hour:min:sec
            //4 - day:hour:min:sec

            var days = (int) timeSpan.TotalDays;
            // Each unit is the remainder within its larger unit, e.g. 90 minutes has Hours 1 and
            // Minutes 30.
            var hours = timeSpan.Hours;
            var minutes = timeSpan.Minutes;
            var seconds = timeSpan.Seconds;

            var result = string.Format("{0:00}", seconds);
            // Positions below 2 return seconds alone, with larger units dropped.
            if (positions >= 2)
            {
                if (positions == 2)
                {
                    // With two positions minutes are the whole total so nothing is lost, e.g. 1
                    // hour 5 minutes gives "65:00".
                    minutes = (int) timeSpan.TotalMinutes;
                }

                result = string.Format("{0:00}:{1}", minutes, result);
            }

            if (positions >= 3)
            {
                if (positions == 3)
                {
                    // With three positions hours take the whole total, e.g. 1 day 2 hours gives
                    // "26:00:00".
                    hours = (int) timeSpan.TotalHours;
                }

                result = string.Format("{0:00}:{1}", hours, result);
            }

            if (positions >= 4)
            {
                // Days are always the truncated total, so with four positions nothing overflows.
                result = string.Format("{0:00}:{1}", days, result);
            }

            return result;
        }
    }
}
