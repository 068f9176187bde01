/*
 * Holds inspector-assigned references for the chest drawer: its animator, animation event relay,
 * chest views, and arrays of start and end transforms.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject
{
    public class ChestDrawerView : MonoBehaviour
    {
        public Animator Animator;
        public AnimationEventDispatcher AnimationEventDispatcher;
        public ChestView[] Chests;
        public RectTransform[] StartPositions;
        public RectTransform[] EndPositions;
    }

}
