/*
 * Template for providers driven by remote config. It looks up the config entry for the subclass's
 * id, and only when that entry exists and is active does it ask the subclass whether to schedule
 * and for its delay, using a generic title and an id-based text key.
 */
using System.Collections.Generic;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public abstract class RemoteConfigNotificationProvider : ILocalNotificationProvider
    {
        /// <summary>
        /// Reassigned on every GetNotificationData call before the subclass hooks run, so
        /// ShouldBeScheduled and GetTimeInSeconds may read Config.Value.
        /// </summary>
        protected OptionalResult<LocalNotificationsConfig> Config;

        [Inject]
        public LocalNotificationsConfigService LocalNotificationsConfigService { private get; set; }
        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        public List<LocalNotificationRequest> GetNotificationData()
        {
            Config = LocalNotificationsConfigService.GetConfig(GetNotificationId());
            if (Config.HasValue && Config.Value.Active && ShouldBeScheduled())
            {
                var notificationTitle = LocalisationService.GetText("notification.local.generic_title");
                var notificationText = LocalisationService.GetText(Alsanor.Adv5.Core.NotificationConstants.NotificationLocaBase + GetNotificationId());
                var targetTimeInSeconds = GetTimeInSeconds();
                return new List<LocalNotificationRequest>()
                {
                    new LocalNotificationRequest(notificationTitle, notificationText, targetTimeInSeconds)
                };
            }

            return null;
        }

        protected abstract string GetNotificationId();
        protected abstract bool ShouldBeScheduled();
        protected abstract int GetTimeInSeconds();
    }
}
