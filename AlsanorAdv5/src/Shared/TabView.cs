/*
 * Groups the button, animator, animation-event hook and optional notification badge that make up
 * one tab.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Shared
{
    public class TabView : MonoBehaviour
    {
        public Button Button;
        public Animator Animator;
        public AnimationEventDispatcher AnimationEventDispatcher;
        public NotificationBadgeView NotificationBadge;
    }
}
