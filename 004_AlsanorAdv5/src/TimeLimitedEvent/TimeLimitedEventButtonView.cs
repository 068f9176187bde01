using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.TimeLimitedEvent
{
    /// <summary>
    /// Representing a notification button type.
    /// </summary>
    public class TimeLimitedEventButtonView : NotificationButtonView
    {
        /// <summary>
        /// Holds the remaining running time of the event.
        /// </summary>
        public TMPro.TextMeshProUGUI Timer;
        /// <summary>
        /// Toggled as a whole so the timer shows only in the running state.
        /// </summary>
        public GameObject TimerContainer;
    }
}
