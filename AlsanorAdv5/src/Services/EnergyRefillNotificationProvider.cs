/*
 * Offers one energy refill reminder when the player's energy has fallen to a set percentage
 * threshold. It is timed to the full refill, kept within fixed minute bounds, and tagged with its
 * type.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class EnergyRefillNotificationProvider : ILocalNotificationProvider
    {
        [Inject]
        public EnergyStateService EnergyStateService { private get; set; }
        [Inject]
        public LocalisationService LocalisationService { private get; set; }
        
        public List<LocalNotificationRequest> GetNotificationData()
        {
            if (ShouldBeScheduled())
            {
                var notificationTitle = LocalisationService.GetText("notification.local.energyrefill.title");
                var notificationText = LocalisationService.GetText("notification.local.energyrefill");
                var targetTimeInSeconds = GetTimeInSeconds();
                var userInfo = CreateUserInfo();
                return new List<LocalNotificationRequest>()
                {
                    new LocalNotificationRequest(notificationTitle, notificationText, targetTimeInSeconds, userInfo)
                };
            }
            // Null rather than an empty list means there is no request, so callers of
            // ILocalNotificationProvider must handle it.
            return null;
        }

        private bool ShouldBeScheduled()
        {
            // The compare is inclusive, so energy exactly at MinEnergyInPercent still schedules.
            return EnergyStateService.GetEnergyInPercent() <= NotificationConstants.MinEnergyInPercent;
        }

        private int GetTimeInSeconds()
        {
            var refillTimeInSeconds = (int) EnergyStateService.GetCompleteRefillTimeLeft().TotalSeconds;
            // Both bounds are in minutes and are converted to seconds. A refill shorter than the
            // minimum is pushed out to it, and a longer one is cut to the maximum.
            var correctedRefillTimeInSeconds = Mathf.Clamp(refillTimeInSeconds, 
            (NotificationConstants.MinEnergyRefillNotificationTimeInMinutes * 60), 
            (NotificationConstants.MaxEnergyRefillNotificationTimeInMinutes * 60));
            return correctedRefillTimeInSeconds;
        }

        private Dictionary<string, string> CreateUserInfo()
        {
            var userInfo = new Dictionary<string, string>();
            // Tags the request with its LocalNotificationType name under the shared type key.
            userInfo.Add(NotificationConstants.NotificationTypeKey, LocalNotificationType.EnergyRefill.ToString());
            return userInfo;
        }
    }
}
