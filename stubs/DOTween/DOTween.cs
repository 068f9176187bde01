// Stand-in for DOTween (DG.Tweening): the DOTween entry point. It keeps the playing tweens and
// steps them once a frame from a hidden behaviour on a DontDestroyOnLoad GameObject.
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent driver;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration, Lerp);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t));
        }

        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration)
        {
            return new TweenerCore<long>(getter, setter, endValue, duration, (a, b, t) => (long)Math.Round(a + (b - a) * (double)t));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return new TweenerCore<Vector2>(getter, setter, endValue, duration, Lerp);
        }

        /// <summary>A virtual tween: calls setter with the value going from startValue to endValue.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float value = startValue;
            return To(() => value, x => { value = x; setter(x); }, endValue, duration);
        }

        /// <summary>Kills the playing tweens (not the nested ones) whose target is the given object; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int killed = 0;
            if (targetOrId == null)
                return killed;
            foreach (var tween in tweens.ToArray())
            {
                // Only the tween's target is compared with the argument; DOTween itself also kills
                // tweens whose id matches it.
                if (tween.active && tween.parent == null && Equals(tween.target, targetOrId))
                {
                    KillTween(tween, complete);
                    killed++;
                }
            }
            return killed;
        }

        internal static float Lerp(float a, float b, float t) => a + (b - a) * t;

        internal static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) =>
            new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);

        internal static Color Lerp(Color a, Color b, float t) =>
            new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

        internal static void KillTween(Tween tween, bool complete)
        {
            if (!tween.active || tween.parent != null)
                return;
            if (complete)
                CompleteTween(tween);
            tween.KillNow();
        }

        /// <summary>Jumps to the end of the last loop (not for infinite loops); fires OnComplete, and kills an auto-kill tween.</summary>
        internal static void CompleteTween(Tween tween)
        {
            if (!tween.active || tween.parent != null || tween.loops < 0 || tween.isComplete)
                return;
            tween.elapsedDelay = tween.delay;
            tween.Goto(tween.FullDuration, false);
        }

        internal static void Add(Tween tween)
        {
            EnsureDriver();
            tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            tweens.Remove(tween);
        }

        internal static Coroutine StartCoroutine(IEnumerator routine)
        {
            EnsureDriver();
            return driver.StartCoroutine(routine);
        }

        private static void EnsureDriver()
        {
            if (driver != null)
                return;
            Clear();
            var gameObject = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
            driver = gameObject.AddComponent<DOTweenComponent>();
        }

        /// <summary>One frame: advances every playing tween outside sequences.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.active || tween.parent != null)
                    continue;
                if (tween.TargetDestroyed)
                    tween.KillNow();
                else if (tween.isPlaying)
                    tween.Advance(deltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static void OnDriverDestroyed(DOTweenComponent component)
        {
            if (ReferenceEquals(driver, component))
                Clear();
        }

        /// <summary>The driver is gone (engine reset): the tweens go with it, without callbacks.</summary>
        private static void Clear()
        {
            foreach (var tween in tweens)
                tween.active = false;
            tweens.Clear();
            driver = null;
        }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Step(Time.deltaTime);
        }

        private void OnDestroy()
        {
            DOTween.OnDriverDestroyed(this);
        }
    }
}
