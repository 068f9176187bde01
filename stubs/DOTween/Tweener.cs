// Stand-in for DOTween (DG.Tweening): Tweener, a tween of one value from a start to an end.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        internal Tweener() : base(Ease.OutQuad)
        {
        }

        /// <summary>Turns the tween around: the current value becomes the end, the given end the start, applied at once.</summary>
        internal abstract void MakeFrom();
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// A tweener of a value of type T read and written through a getter and a setter. evaluate
    /// gives the value for start, end and progress (eased, plus the loop index for incremental
    /// loops, so it must not clamp).
    /// </summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> evaluate;
        internal T startValue;
        internal T endValue;
        private readonly Func<T, T, T> adjustEnd;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> evaluate, Func<T, T, T> adjustEnd = null)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.evaluate = evaluate;
            this.adjustEnd = adjustEnd;
            DOTween.Add(this);
        }

        internal override void Startup()
        {
            startValue = getter();
            if (adjustEnd != null)
                endValue = adjustEnd(startValue, endValue);
        }

        internal override void MakeFrom()
        {
            var current = getter();
            startValue = adjustEnd != null ? adjustEnd(current, endValue) : endValue;
            endValue = current;
            startupDone = true;
            setter(startValue);
        }

        internal override void Apply(int loopIndex, float time, bool withCallbacks)
        {
            if (TargetDestroyed)
                return;
            float progress = Eased(time);
            if (loopType == LoopType.Incremental)
                progress += loopIndex;
            setter(evaluate(startValue, endValue, progress));
        }
    }
}
