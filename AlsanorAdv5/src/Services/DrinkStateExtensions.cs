/*
 * Expiry and id helpers for drinks, with every expiry check judged against the scheduler's UtcNow.
 */
namespace Alsanor.Adv5.Services
{
    using System;
    using Alsanor.Adv5.Core;

    public static class DrinkStateExtensions
    {
        public static bool HasExpired(this DrinkState state, IScheduler scheduler)
        {
            // A drink expiring exactly now counts as expired, and its TimeLeft is then zero or
            // negative.
            return state.Data.ExpirationDate <= scheduler.UtcNow;
        }

        public static TimeSpan TimeLeft(this DrinkState state, IScheduler scheduler)
        {
            return state.Data.ExpirationDate - scheduler.UtcNow;
        }

        public static bool MatchesId(this DrinkState state, HeartState heartState)
        {
            // A missing state or data on either side gives false rather than throwing.
            if (state == null || state.Data == null || heartState == null || heartState.Data == null)
            {
                return false;
            }
            return state.Data.Id == heartState.Data.Id;
        }
    }
}
