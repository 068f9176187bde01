/*
 * Schedules a reminder for when the earliest challenge task cooldown ends. Only tasks whose
 * WaitingDue differs from DateTime.MinValue count.
 */
using System;
using System.Linq;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class ChallengesCooldownCompleteNotificationProvider : RemoteConfigNotificationProvider
    {
        [Inject]
        public ChallengesStateService ChallengesStateService {private get; set;}
        [Inject]
        public IScheduler Scheduler { private get; set; }

        protected override string GetNotificationId()
        {
            return LocalNotificationId.ChallengeCooldownComplete;
        }

        protected override int GetTimeInSeconds()
        {
            // The base class calls this only after ShouldBeScheduled has returned true, so at
            // least one task matches and First does not throw.
            var smallestWaitingDueTask = ChallengesStateService.State.Tasks
                .Where(task => task.WaitingDue != DateTime.MinValue)
                .OrderBy(timer => timer.WaitingDue).First();

            return (int) (smallestWaitingDueTask.WaitingDue - Scheduler.UtcNow).TotalSeconds;
        }

        protected override bool ShouldBeScheduled()
        {
            return ChallengesStateService.State.Tasks.Any(task => task.WaitingDue != DateTime.MinValue);
        }
    }
}
