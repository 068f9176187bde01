/*
 * Plays a hold progress timeline at a screen position by tweening the PlayableDirector's time:
 * Display fills towards the timeline's end, Hide rewinds a short hold, and finishing either tween
 * resets the timeline and hides the arrow. One tweener field is shared, so each Display or Hide
 * first kills the tween before it. Init must run before any other call because every method reads
 * the view.
 */
using DG.Tweening;
using Alsanor.Adv5.Core;
using UnityEngine;
using UnityEngine.Playables;

namespace Alsanor.Adv5.IslandUI
{
    public class StorageHoldIndicatorView : MonoBehaviour
    {
        public PlayableDirector PlayableDirector;
        public GameObject Arrow;
        /// <summary>
        /// Divisor applied to the current timeline time when rewinding; a larger value rewinds
        /// faster.
        /// </summary>
        public float RevertAnimationSpeed = 8f;
    }

    public class StorageHoldIndicatorViewController : System.IDisposable
    {
        private StorageHoldIndicatorView view;
        private Camera uiCamera;
        private Tweener fillTweener;

        public void Init(StorageHoldIndicatorView view, Camera uiCamera)
        {
            this.view = view;
            this.uiCamera = uiCamera;
            // Clearing the Animator's controller leaves the timeline, evaluated by hand, to pose
            // the view.
            CleanupAnimator();
            Reset();
        }

        public void Display(Vector2 screenPos, float fillDuration)
        {
            fillTweener.SafeKill(true);
            float animationDuration = (float)view.PlayableDirector.duration;
            // fillDuration scales the timeline length: a 1.5 s timeline with fillDuration 2 fills
            // in 3 s.
            float scaledDuration = fillDuration * animationDuration;
            // Starts from the director's current time, so a partly filled indicator continues
            // rather than restarting; Evaluate on each update applies the new time to the
            // timeline.
            fillTweener = DOTween.To(()=> (float)view.PlayableDirector.time, value => view.PlayableDirector.time = value, animationDuration, scaledDuration)
                .OnUpdate(() => { view.PlayableDirector.Evaluate(); })
                .SetEase(Ease.Linear)
                .OnComplete(Reset);

            // The screen point is converted through the UI camera, then the local z is set to
            // zero.
            view.transform.position = uiCamera.ScreenToWorldPoint(screenPos);
            view.transform.SetLocalZValueToZero();
        }

        public void Hide()
        {
            // Rewinds only when less than one second of timeline has played; past that the running
            // fill is left to finish.
            if (view.PlayableDirector.time < 1.0)
            {
                fillTweener.SafeKill();

                // Example: time 0.8 with speed 8 rewinds in 0.1 s.
                float revertDuration = (float)view.PlayableDirector.time / view.RevertAnimationSpeed;
                fillTweener = DOTween.To(()=> (float)view.PlayableDirector.time, value => view.PlayableDirector.time = value, 0, revertDuration)
                    .OnUpdate(() => { view.PlayableDirector.Evaluate(); })
                    .SetEase(Ease.Linear)
                    .OnComplete(Reset);
            }
        }

        public void Dispose()
        {
            fillTweener.SafeKill(true);
            fillTweener = null;
        }

        private void Reset()
        {
            view.PlayableDirector.time = 0;
            view.PlayableDirector.Evaluate();
            view.Arrow.gameObject.SetActive(false);
        }

        private void CleanupAnimator()
        {
            view.GetComponent<Animator>().runtimeAnimatorController = null;
        }
    }
}
