/*
 * Holds the button, animator, animation event dispatcher and notification badge for one shop tab
 * as plain scene references, with no behaviour.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class ShopTabView : MonoBehaviour
    {
        public Button Button;
        public Animator Animator;
        public AnimationEventDispatcher AniamtionEventDispatcher;
        public NotificationBadgeView NotificationBadge;
    }
}
