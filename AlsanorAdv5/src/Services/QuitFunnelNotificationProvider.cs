/*
 * Offers one quit-funnel reminder unconditionally, with emoji-aware localised title and text and a
 * fixed delay from NotificationConstants, given in minutes.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class QuitFunnelNotificationProvider : ILocalNotificationProvider
    {
        [Inject]
        public LocalisationService LocalisationService { private get; set; }
        
        public List<LocalNotificationRequest> GetNotificationData()
        {
            var notificationTitle = LocalisationService.GetTextWithEmoji("notification.local.quitaftertut.title");
            var notificationText = LocalisationService.GetTextWithEmoji("notification.local.quitaftertut");
            var targetTimeInSeconds = NotificationConstants.QuitFunnelNotificationTimeInMinutes * 60;
            // Unlike the other providers, this request carries no user info dictionary and is
            // never withheld.
            return new List<LocalNotificationRequest>()
            {
                new LocalNotificationRequest(notificationTitle, notificationText, targetTimeInSeconds)
            };
        }
    }
}
