/*
 * Scene references for the item-name bar: its animator, the dispatcher that carries its animation
 * events, and three name slots.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.TimeAttack
{
    public class ItemNameBarView : MonoBehaviour
    {
        public AnimationEventDispatcher eventDispatcher;
        public Animator Animator;
        public ItemNameView LeftItemNameView;
        public ItemNameView CenterItemNameView;
        public ItemNameView RightItemNameView;
    }
}
