/*
 * Holds the references the gestures controller drives: a CanvasGroup and a RectTransform for each
 * of the tap, drag and pinch hints, plus the pinch Animator.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
    public class SceneGesturesRoot : SceneRoot<SceneGesturesRoot, SceneGesturesController>
    {
        public CanvasGroup Tap;
        public RectTransform TapRectTransform;

        public CanvasGroup Drag;
        public RectTransform DragRectTransform;

        public CanvasGroup Pinch;
        public RectTransform PinchRectTransform;
        public Animator PinchAnimator;
    }
}
