/*
 * Component holding the animator, button, button transform and notification badge of one island
 * HUD button.
 */
using Alsanor.Adv5.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.IslandUI
{
    public class NotificationIslandButtonView : MonoBehaviour
    {
        public Animator Animator;
        public Button Button;
        public RectTransform ButtonTransform;
        public NotificationBadgeView NotificationBadge;
    }
}
