/*
 * Decides whether a mailbox message is a story message and whether a notification's time triggers
 * fire: a fixed start–end window, a day count since first login that falls in a configured range,
 * or a day threshold since last login. Day counts are whole days, truncated from the elapsed time.
 */
using System;
using System.Linq;
using Alsanor.Core.Extensions;
using Notification = Alsanor.Adv5.Services.MailboxMessageConfig.MailboxNotifcationMessageConfig;

namespace Alsanor.Adv5.Services
{
    public static class MailboxMessageConfigExtension
    {
        public static bool IsStoryMessage(this MailboxMessageConfig msgConfig)
        {
            return !msgConfig.StoryConfig.IsNull();
        }
    }

    public static class MailboxNotificationMessageConfigExtension
    {
        public static bool IsTimeBasedNotificationFinished(this Notification config, DateTime firstLogin, DateTime lastLogin, DateTime time)
        {
            // Finished means none of the three triggers holds at time; a null config counts as
            // finished.
            return !config.IsTimeBasedNotificationRunningAt(time)
                && !config.IsTriggeredByFirstLoginDate(firstLogin, time)
                && !config.IsTriggeredByLastLoginDate(lastLogin, time);
        }

        public static bool IsTimeBasedNotificationRunningAt(this Notification config, DateTime time)
        {
            // The start is inclusive and the end exclusive, so a time equal to StartTime matches
            // but a time equal to EndTime does not.
            return !config.IsNull()
                && config.StartTime != DateTime.MinValue
                && config.StartTime <= time
                && time < config.EndTime;
        }

        /// <summary>
        /// The list defaults to empty rather than null, so an empty list counts as no ranges
        /// configured; a last-login trigger counts as configured.
        /// </summary>
        public static bool ShouldBeSentOncePerConfiguredTime(this Notification config)
        {
            return !config.IsNull()
                && (config.StartTime != DateTime.MinValue
                    || (!config.DayRangesSinceFirstLogin.IsNull() && config.DayRangesSinceFirstLogin.Any())
                    || config.DaysSinceLastLogin != Notification.LastLoginDefaultValue);
        }

        public static bool IsTriggeredByFirstLoginDate(this Notification config, DateTime firstLogin, DateTime time)
        {
            return !config.IsNull()
                && !config.DayRangesSinceFirstLogin.IsNull()
                && config.DayRangesSinceFirstLogin.Any(
                    range => range.IsInRange((int)(time - firstLogin).TotalDays));
        }

        public static int GetIndexOfDayRangeSinceFirstLogin(this Notification config, DateTime firstLogin, DateTime time)
        {
            if (!config.IsNull() && !config.DayRangesSinceFirstLogin.IsNull())
            {
                var indexOfRange = 0;
                foreach (var range in config.DayRangesSinceFirstLogin)
                {
                    // Elapsed days are truncated, so 2 days and 20 hours counts as day 2. The
                    // method returns the position of the first matching range, or -1 when no range
                    // matches or the config or its list is null.
                    int days = (int)(time - firstLogin).TotalDays;
                    if (range.IsInRange(days))
                    {
                        return indexOfRange;
                    }
                    indexOfRange++;
                }
            }
            return -1;
        }

        public static bool IsTriggeredByLastLoginDate(this Notification config, DateTime lastLogin, DateTime time)
        {
            return !config.IsNull()
                && config.DaysSinceLastLogin != Notification.LastLoginDefaultValue
                && lastLogin != DateTime.MinValue
                && config.DaysSinceLastLogin <= (int)(time - lastLogin).TotalDays;
        }
    }
}
