// Stand-in for DOTween (DG.Tweening): Sequence, a timeline of nested tweens, callbacks and
// intervals. Nested tweens leave the frame loop and are moved by the sequence's position; a
// nested tween's delay shifts its place on the timeline.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public float End => tween == null ? start : start + tween.FullDuration;
        }

        private readonly List<Item> items = new List<Item>();
        private float lastInsertTime;
        // Timeline position applied last; -1 before the first update so callbacks at 0 fire.
        private float position = -1f;
        private int lastLoop;

        internal Sequence() : base(Ease.Linear)
        {
            DOTween.Add(this);
        }

        internal void DoInsert(float at, Tween tween)
        {
            if (tween == null || !tween.active || tween.parent != null)
                return;
            DOTween.Remove(tween);
            tween.parent = this;
            tween.autoKill = false;
            tween.isPlaying = true;
            if (tween.loops < 0)
                tween.loops = 1;
            at += tween.delay;
            tween.delay = tween.elapsedDelay = 0;
            lastInsertTime = at;
            Add(new Item { start = at, tween = tween });
        }

        internal void DoInsertCallback(float at, TweenCallback callback)
        {
            Add(new Item { start = at, callback = callback });
        }

        internal void DoAppendInterval(float interval)
        {
            duration += interval;
        }

        internal float Duration => duration;

        internal float LastInsertTime => lastInsertTime;

        private void Add(Item item)
        {
            // Kept ordered by start time; equal starts stay in insertion order.
            int index = items.Count;
            while (index > 0 && items[index - 1].start > item.start)
                index--;
            items.Insert(index, item);
            duration = Math.Max(duration, item.End);
        }

        internal override void Startup()
        {
            position = -1f;
            lastLoop = 0;
        }

        internal override void Apply(int loopIndex, float time, bool withCallbacks)
        {
            float target = duration <= 0 ? 0 : Math.Clamp(Eased(time) * duration, 0, duration);
            if (loopIndex != lastLoop)
            {
                if (loopType != LoopType.Yoyo)
                {
                    Run(duration, withCallbacks);
                    Run(0, false);
                    position = -1f;
                }
                lastLoop = loopIndex;
            }
            Run(target, withCallbacks);
        }

        /// <summary>Moves the timeline to the given position, driving the nested tweens and callbacks passed on the way.</summary>
        private void Run(float to, bool withCallbacks)
        {
            float from = position;
            if (to >= from)
            {
                for (int i = 0; i < items.Count && active; i++)
                {
                    var item = items[i];
                    if (item.start > to)
                        break;
                    if (item.tween != null)
                    {
                        if (from < item.End || !item.tween.started)
                            item.tween.Goto(Math.Min(to - item.start, item.tween.FullDuration), withCallbacks);
                    }
                    else if (withCallbacks && item.start > from)
                    {
                        Fire(item.callback);
                    }
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0 && active; i--)
                {
                    var item = items[i];
                    if (item.start >= from)
                        continue;
                    if (item.tween != null)
                    {
                        if (item.tween.started && to < item.End)
                            item.tween.Goto(Math.Max(to - item.start, 0), withCallbacks);
                    }
                    else if (withCallbacks && item.start > to)
                    {
                        Fire(item.callback);
                    }
                }
            }
            position = to;
        }

        internal override void RewindValues()
        {
            if (position > 0)
                Run(0, false);
            for (int i = items.Count - 1; i >= 0; i--)
                if (items[i].tween != null && items[i].tween.startupDone)
                    items[i].tween.RewindNow();
            position = -1f;
            lastLoop = 0;
        }

        internal override void OnKilled()
        {
            foreach (var item in items)
                item.tween?.KillNow();
        }
    }
}
