// Stand-in for DOTween (DG.Tweening): TweenExtensions, the control of a created tween. Calls on a
// killed or null tween do nothing; a tween nested in a sequence is controlled through its sequence.
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>Kills the tween; with complete it first jumps to its end (firing OnComplete).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
                DOTween.KillTween(t, complete);
        }

        public static void Complete(this Tween t)
        {
            DOTween.CompleteTween(t);
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active && t.parent == null && !t.isComplete)
                t.isPlaying = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t.active && t.parent == null)
                t.isPlaying = false;
            return t;
        }

        /// <summary>Back to the start values, delay included, and paused.</summary>
        public static void Rewind(this Tween t)
        {
            if (t.active && t.parent == null)
                t.RewindNow();
        }

        /// <summary>Back to the start, delay included, and playing again.</summary>
        public static void Restart(this Tween t)
        {
            if (!t.active || t.parent != null)
                return;
            t.RewindNow();
            t.isPlaying = true;
        }

        public static bool IsActive(this Tween t)
        {
            return t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t.active && t.isPlaying;
        }

        /// <summary>False for a killed tween, as in DOTween.</summary>
        public static bool IsComplete(this Tween t)
        {
            return t.active && t.isComplete;
        }

        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (!t.active)
                return 0;
            if (includeLoops)
                return t.FullDuration > 0 ? t.fullPosition / t.FullDuration : 1;
            float position = t.isComplete ? t.duration : t.fullPosition - t.completedLoops * t.duration;
            return t.duration > 0 ? position / t.duration : 1;
        }

        /// <summary>A coroutine that ends when the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return DOTween.StartCoroutine(WaitFor(t));
        }

        private static IEnumerator WaitFor(Tween t)
        {
            while (t.active && !t.isComplete)
                yield return null;
        }
    }
}
