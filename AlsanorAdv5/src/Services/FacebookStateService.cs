using System;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Facebook connect reminders and the one-time connect reward over the saved FacebookState.
    /// The reminder shows at most MaxReminders times, ReminderInterval apart.
    /// </summary>
    public class FacebookStateService
    {
        public const int MaxReminders = 5;
        public static readonly TimeSpan ReminderInterval = TimeSpan.FromDays(3);

        private readonly FacebookState state;
        private readonly IScheduler scheduler;

        public FacebookStateService(FacebookState state, IScheduler scheduler)
        {
            this.state = state;
            this.scheduler = scheduler;
        }

        public FacebookState State { get { return state; } }

        public bool ShouldRemindFacebookConnect()
        {
            return state.FbConnectReminderCount < MaxReminders && scheduler.UtcNow >= state.FbConnectReminder;
        }

        /// <summary>
        /// Counts the reminder just shown and schedules the next one.
        /// </summary>
        public void SetFacebookConnectReminder()
        {
            state.FbConnectReminderCount++;
            state.FbConnectReminder = scheduler.UtcNow + ReminderInterval;
        }

        public bool CanClaimFacebookReward()
        {
            return state.FbRewardAvailable;
        }

        public void SetRewardClaimed()
        {
            state.FbRewardAvailable = false;
        }
    }
}
