/*
 * Extends the notification button with a countdown label and its container, which the controller
 * shows only while the event is running.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using NotificationButtonView = Alsanor.Adv5.IslandUI.NotificationIslandButtonView;

namespace Alsanor.Adv5.TimeLimitedEvent
{
    /// <summary>
    /// Representing a notification button type.
    /// </summary>
    public class TimeLimitedEventButtonView : NotificationButtonView
    {
        public TMPro.TextMeshProUGUI Timer;
        public GameObject TimerContainer;
    }
}
