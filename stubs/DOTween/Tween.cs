// Stand-in for DOTween (DG.Tweening): Tween, the base of tweeners and sequences. A tween plays on
// the frame loop (see DOTween.Step): after its delay it moves its position through
// duration x loops, applies the eased value and fires its callbacks.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease;
        internal float overshootOrAmplitude = 1.70158f;
        internal float period;
        internal bool autoKill = true;
        internal object target;
        internal Sequence parent;

        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool startupDone;
        internal bool started;
        internal float elapsedDelay;
        internal float fullPosition;
        internal int completedLoops;

        internal Tween(Ease defaultEase)
        {
            ease = defaultEase;
        }

        /// <summary>Duration of all loops; infinite loops last for ever.</summary>
        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        /// <summary>Called by the frame loop for a playing tween outside sequences.</summary>
        internal void Advance(float deltaTime)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += deltaTime;
                if (elapsedDelay < delay)
                    return;
                deltaTime = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            Goto(fullPosition + deltaTime, true);
        }

        /// <summary>
        /// Moves to the given position over all loops, applies the value there and fires OnStart
        /// (first time), OnUpdate and OnComplete (when the end is reached). Sequences fire their
        /// own callbacks only when withCallbacks is set (a normal update, not a jump).
        /// </summary>
        internal void Goto(float to, bool withCallbacks)
        {
            if (!active)
                return;
            if (!started)
            {
                started = true;
                if (!startupDone)
                {
                    startupDone = true;
                    Startup();
                }
                Fire(onStart);
                if (!active)
                    return;
            }

            float full = FullDuration;
            bool reachedEnd = to >= full;
            if (reachedEnd)
                to = full;
            if (to < 0)
                to = 0;
            fullPosition = to;

            int loopIndex;
            float position;
            if (reachedEnd)
            {
                completedLoops = loops;
                loopIndex = Math.Max(loops - 1, 0);
                position = duration;
            }
            else if (duration <= 0)
            {
                completedLoops = 0;
                loopIndex = 0;
                position = 0;
            }
            else
            {
                completedLoops = (int)(to / duration);
                loopIndex = completedLoops;
                position = to - completedLoops * duration;
            }

            bool backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
            float time = duration <= 0 ? 1f : position / duration;
            if (backwards)
                time = 1f - time;
            Apply(loopIndex, time, withCallbacks);
            if (!active)
                return;

            bool wasComplete = isComplete;
            isComplete = reachedEnd;
            Fire(onUpdate);
            if (reachedEnd && !wasComplete)
            {
                if (parent == null)
                    isPlaying = false;
                Fire(onComplete);
                if (autoKill && parent == null)
                    KillNow();
            }
        }

        /// <summary>Back to the start (before the delay), paused, without callbacks.</summary>
        internal void RewindNow()
        {
            if (startupDone)
                RewindValues();
            fullPosition = 0;
            completedLoops = 0;
            isComplete = false;
            isPlaying = false;
            elapsedDelay = 0;
        }

        /// <summary>Sets the targets back to their start values.</summary>
        internal virtual void RewindValues()
        {
            Apply(0, 0f, false);
        }

        internal void KillNow()
        {
            if (!active)
                return;
            active = false;
            isPlaying = false;
            OnKilled();
            Fire(onKill);
        }

        internal virtual void OnKilled()
        {
        }

        /// <summary>Captures the start values, at the first update after the delay.</summary>
        internal abstract void Startup();

        /// <summary>Sets the targets for the given loop and time (0..1, not yet eased) in the loop.</summary>
        internal abstract void Apply(int loopIndex, float time, bool withCallbacks);

        /// <summary>Runs a callback; an exception in it is logged and does not stop the tweens (DOTween's safe mode).</summary>
        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
                return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e);
            }
        }

        /// <summary>True when the tween's target is an engine object that has been destroyed.</summary>
        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

        internal float Eased(float time) => EaseManager.Evaluate(ease, time, overshootOrAmplitude, period);
    }
}
