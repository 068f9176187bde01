/*
 * Fixed tuning values for the mode; SceneScoring subtracts the elapsed time from RoundDuration to
 * work out the time bonus.
 */
using System;

namespace Alsanor.Adv5.SpotTheDifference
{
    public static class SpotTheDifferenceConstants
    {
        public static readonly TimeSpan RoundDuration = TimeSpan.FromMinutes(2);
        public static readonly TimeSpan EventDuration = TimeSpan.FromHours(2);
        public static readonly int UrgencyTime = 15;
        public static readonly float HintCooldown = 55;
    }
}
