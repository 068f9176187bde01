/*
 * UI references for a single star: animator, event dispatcher, transforms, fill, glow, boost and
 * divider images, and a divider curve.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject {
    public class StarView : MonoBehaviour {
        public Animator Animator;
        public AnimationEventDispatcher AnimationEventDispatcher;
        public RectTransform StarTransform;
        public RectTransform TooltipAnchor;
        public Image FillGlow;
        public Image Fill;
        public Image BoostFill;
        public AnimationCurve DividerCurve;
        public Image Divider;
        public Image DividerBooster;

        /// <summary>
        /// Runtime-only value: it is not serialized and is hidden from the Inspector.
        /// </summary>
        [System.NonSerialized, HideInInspector]
        public Vector2 FillMinMaxPosition;
    }
}
