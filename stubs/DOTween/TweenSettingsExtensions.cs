// Stand-in for DOTween (DG.Tweening): TweenSettingsExtensions, the chained settings of a tween and
// the building of sequences. Settings of a tween nested in a sequence are ignored, as in DOTween.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.parent == null)
                t.ease = ease;
            return t;
        }

        /// <summary>overshoot: how far Back eases go beyond the end (default 1.70158), or Elastic's amplitude.</summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t != null && t.parent == null)
            {
                t.ease = ease;
                t.overshootOrAmplitude = overshoot;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t != null && t.parent == null)
            {
                t.ease = ease;
                t.overshootOrAmplitude = amplitude;
                t.period = period;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.parent == null && !t.started)
                t.delay = delay;
            return t;
        }

        /// <summary>loops -1: for ever (inside a sequence it counts as 1).</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && t.parent == null && !t.started)
            {
                t.loops = loops == 0 ? 1 : loops < 0 ? -1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
                t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
                t.onComplete = action;
            return t;
        }

        /// <summary>Makes the tween go from the given end value to the current one; the target takes the given value at once.</summary>
        public static Tweener From(this Tweener t)
        {
            if (t != null && t.active && !t.started)
                t.MakeFrom();
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.DoInsert(s.Duration, t);
            return s;
        }

        /// <summary>Starts the tween together with the one appended or inserted last.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.DoInsert(s.LastInsertTime, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.DoInsert(atPosition, t);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.DoInsertCallback(s.Duration, callback);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            s.DoInsertCallback(atPosition, callback);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.DoAppendInterval(interval);
            return s;
        }
    }
}
