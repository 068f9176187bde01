/*
 * Resets the "visit_friends" message queue timestamp to the current UTC time in microseconds for
 * users created at or after DateBugGotIntroduced whose stored value has more than 16 decimal
 * digits; missing entries and other users are left alone.
 */
using System;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    ///Each digit represents a factor of 10.
    ///11.10.17's timestamp is(1396 41 58 64) x 10^6 which is 13 digits long
    public class MigrateMessageQueueTimeStampFix : IMigration 
    {
        [Inject] public IScheduler Scheduler { private get; set; }
        public static readonly DateTime DateBugGotIntroduced = new DateTime(2017, 10, 23, 8,0,0,DateTimeKind.Utc);

        public void Migrate(GameState gameState)
        {
            if (gameState.UserState.MessageQueueState.Queue.TryGetValue("visit_friends", out long visitFriendsValue))            
            {
                var userIsAffected
                    = 
                    gameState.MetaState.UserCreated >= DateBugGotIntroduced 
                    && GetDigitCount(visitFriendsValue) > 16;

                if (userIsAffected)
                {
                    gameState.UserState.MessageQueueState.Queue["visit_friends"] = Scheduler.UtcNow.ToUnixTimestampInMicroSeconds();
                }
            }
                        
        }

        /// <summary>
        /// Counts decimal digits as floor(log10(n)) + 1 on the absolute value, with zero counted as
        /// one digit; for example, 12345 gives floor(4.09) + 1 = 5.
        /// </summary>
        private static double GetDigitCount(long number)
        {
            if (number == 0) return 1.0;
            if (number < 0)
                number = Math.Abs(number);
            return Math.Floor(Math.Log10(number) + 1);
        }
    }
}
