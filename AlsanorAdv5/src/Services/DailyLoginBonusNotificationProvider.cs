/*
 * Schedules the daily login bonus reminder for the configured TriggerTime, given in minutes after
 * local midnight. It fires today if that time is still ahead, otherwise tomorrow.
 */
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    public class DailyLoginBonusNotificationProvider : RemoteConfigNotificationProvider
    {
        [Inject]
        public DailyLoginBonusStateService DailyLoginBonusStateService {private get; set;}
        [Inject]
        public Alsanor.Adv5.Core.IScheduler Scheduler {private get; set;}

        protected override string GetNotificationId()
        {
            return LocalNotificationId.DailyLoginBonusCollectReward;
        }

        protected override bool ShouldBeScheduled()
        {
            return DailyLoginBonusStateService.IsFeatureAvailableAndRunning();
        }

        protected override int GetTimeInSeconds()
        {
            var timeNow = Scheduler.LocalNow.TimeOfDay.TotalMinutes;
            var difference = Config.Value.TriggerTime - timeNow;
            var isAfterTriggerTime = timeNow > Config.Value.TriggerTime;
            var isTruckAvailable = !DailyLoginBonusStateService.IsTruckAvailable();

            // Rolls over to the next day. Example: now 600 (10:00) and TriggerTime 540 give 1440 -
            // 600 + 540 = 1380 minutes.
            if (isAfterTriggerTime || isTruckAvailable)
            {
                var differenceToMidnight = 1440d - timeNow;
                difference = differenceToMidnight + Config.Value.TriggerTime;
            }

            // The cast happens before the multiply, so fractional minutes are dropped: 1380.7
            // minutes gives 82800 seconds.
            var targetTime = (int) difference * 60;
            return targetTime;
        }
    }
}
