/*
 * Shows hold progress by tweening a timeline's time forward while a press is held and back toward
 * zero on release, evaluating the timeline at every step. Init must run first: it stores the view
 * and camera, removes the view's animator controller so only the timeline drives it, and resets to
 * the start. When either tween finishes, the timeline returns to time zero and the arrow is
 * hidden.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class StorageHoldIndicatorViewController : IDisposable
    {
        private StorageHoldIndicatorView view;
        private Camera uiCamera;
        private Tweener fillTweener;

        public void Init(StorageHoldIndicatorView view, Camera uiCamera)
        {
            this.view = view;
            this.uiCamera = uiCamera;
            CleanupAnimator();
            Reset();
        }
        
        public void Display(Vector2 screenPos, float fillDuration)
        {
            fillTweener.SafeKill(true);

            // fillDuration is a multiplier on the timeline length: a 2 s timeline with
            // fillDuration 0.5 fills in 1 s.
            var duration = (float)view.PlayableDirector.duration;
            //the clips needs to scale the duration as well
            fillDuration *= duration;

            fillTweener = DOTween.To(() => (float) view.PlayableDirector.time, value => view.PlayableDirector.time = value, duration, fillDuration)
                .OnUpdate(() =>
                {
                    view.PlayableDirector.Evaluate();
                })
                .SetEase(Ease.Linear)
                .OnComplete(Reset);

            // Places the indicator at the press point through the UI camera, then sets its local Z
            // to zero.
            view.transform.position = uiCamera.ScreenToWorldPoint(screenPos);
            view.transform.SetLocalZValueToZero();
        }

        public void Hide()
        {
            // Once the timeline time reaches 1, release no longer rewinds and the running fill
            // continues to its end.
            if (view.PlayableDirector.time >= 1)
            {
                return;
            }
            
            fillTweener.SafeKill();

            var revertTime = (float)view.PlayableDirector.time;
            // The rewind lasts the elapsed time divided by the speed, so 0.8 s at speed 8 rewinds
            // in 0.1 s.
            var revertDuration = revertTime / view.RevertAnimationSpeed;

            fillTweener = DOTween.To(() => (float) view.PlayableDirector.time, value => view.PlayableDirector.time = value, 0f, revertDuration)
                .OnUpdate(() =>
                {
                    view.PlayableDirector.Evaluate();
                })
                .SetEase(Ease.Linear)
                .OnComplete(Reset);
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
            var animator = view.GetComponent<Animator>();
            animator.runtimeAnimatorController = null;
        }
    }
}
