/*
 * Extension helpers over DOTween: a coroutine that waits for a tween to stop, a kill that
 * tolerates null, and shortcuts that scale a transform up to one or down to zero.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Adv5.Core {
    public static class DOTweenExtensions {
        public static IEnumerator Await(this Tween sequence) {
            if (sequence.IsActive() == false) {
                yield break;
            }

            // The loop ends as soon as the tween is paused or has completed, so awaiting a paused
            // tween returns at once instead of waiting for it to finish.
            while (sequence.IsPlaying() && sequence.IsComplete() == false) {
                yield return null;
            }
        }

        /// <summary>
        /// With complete true, which is the default, the tween jumps to its end state before it is
        /// killed.
        /// </summary>
        public static void SafeKill(this Tween tween, bool complete = true) {
            if (tween != null) {
                tween.Kill(complete);
            }
        }

        public static Tweener DOShow(this Transform target, float duration = 0.25f) {
            return target.DOScale(Vector3.one, duration);
        }

        public static Tweener DOHide(this Transform target, float duration = 0.25f) {
            return target.DOScale(Vector3.zero, duration);
        }
    }
}
