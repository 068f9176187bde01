/*
 * Keeps its own clock in Unix-epoch seconds and runs callbacks when that clock reaches their due
 * time. The clock moves forward only through Update (or Init), not by reading the system time.
 * Pending actions sit in a doubly linked list sorted by NextExecutionEpoch in ascending order.
 * Update runs every due action from the head of the list. It then moves each executed action that
 * is still live to its new place in the list. All list changes happen under _lock, which is
 * re-entrant on one thread, so a callback that schedules work from inside Update does not
 * deadlock.
 */
using System;
using NLog;
using Alsanor.Adv5.Services;
using Alsanor.Core.Utilities;
using Log = NLog.Log;

namespace Alsanor.Adv5.Core
{
    public class Scheduler : IScheduler, ILifeCycleUpdate, IDisposable
    {
        private readonly Log Log = NLog.Log.Logger<Scheduler>();

        private readonly object _lock = new object ();
        /// <summary>
        /// Current scheduler time in seconds since the Unix epoch.
        /// </summary>
        private double _epochTime;
        /// <summary>
        /// Head of the list, the earliest due action, or null when nothing is scheduled.
        /// </summary>
        private ScheduledAction _first;

        public Scheduler ()
        {
            _epochTime = Time.EpochTime();
        }

        #region IScheduler implementation
        public double UtcTimeStamp
        {
            get
            {
                lock (_lock)
                {
                    return _epochTime;
                }
            }
        }

        public DateTime UtcNow {
            get { return DateTimeExtension.FromUnixTimestamp(UtcTimeStamp); }
        }

        public DateTime LocalNow {
            get { return UtcNow.ToLocalTime (); }
        }
        #endregion

        #region API for scheduling things
        public void Init(DateTime epochTime)
        {
            Log.Debug("Initializing scheduler with epochTime: {0}", epochTime);
            // Replaces the clock outright. Actions that are already queued keep their absolute due
            // times, so moving the clock forward can make many of them due at once.
            _epochTime = epochTime.ToUnixTimestamp();
        }

        public void Update(float deltaTime)
        {
            lock(_lock)
            {
                // Due times are absolute epoch seconds, so advancing the clock is all it takes to
                // make actions due.
                _epochTime += deltaTime;

                ScheduledAction lastActionExecuted = null;

                for (var sca = _first; sca != null; sca = sca.NextAction)
                {
                    // The list is sorted, so the first action not yet due ends the scan.
                    if (_epochTime < sca.NextExecutionEpoch)
                    {
                        break;
                    }

                    sca.Execute();

                    if (!sca.IsCanceled)
                    {
                        // Only the deepest executed, non-canceled action is remembered. The
                        // backward walk below starts from it and covers every executed action in
                        // front of it.
                        lastActionExecuted = sca;
                    }
                }

                // Walking from back to front means an action that gets moved further down the list
                // is not visited again. Capturing prev before Remove keeps the walk going after
                // the links are cleared.
                for (var sca = lastActionExecuted; sca != null;)
                {
                    var prev = sca.PrevAction;
                    var next = sca.NextAction;

                    if (next != null)
                    {
                        // The search starts at the action's successor. A null result means the
                        // successor is already due at the same time or earlier, so the action
                        // stays where it is.
                        var predecessor = TryFindPredecessor(sca, next);

                        if (predecessor != null)
                        {
                            Remove (sca);
                            MoveBehind (sca, predecessor);
                        }
                    }

                    sca = prev;
                }
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                // The loop reads _first again after each Dispose. It only ends once disposing the
                // head action takes it off the list.
                for (var sca = _first; sca != null; sca = _first)
                {
                    sca.Dispose();
                }
            }
        }

        public IDisposable ScheduleSecond(string name, Action tickAction)
        {
            // Aligns the first tick to a whole second. Example: at 12.250 s the delay is 750 ms,
            // so the first run is due at 12.250 + 1 + 0.75 = 14.000.
            var delay = TimeSpan.FromMilliseconds(1000 - UtcNow.Millisecond);

            return Schedule (name, tickAction, TimeSpan.FromSeconds (1), recurring: true, delay: delay);
        }

        public IDisposable ScheduleSecond(string name, Action<DateTime, float>tickAction)
        {
            var delay = TimeSpan.FromMilliseconds(1000 - UtcNow.Millisecond);

            return Schedule (name, tickAction, TimeSpan.FromSeconds (1), recurring: true, delay: delay);
        }

        public void ScheduleOnNextFrame(string name, Action action)
        {
            // A zero interval makes the action due at the current clock time. Because Update runs
            // an action once the clock is not below its due time, it runs on the next Update even
            // when deltaTime is 0.
            Schedule (name, (date, deltaTime) => action (), TimeSpan.FromSeconds (0));
        }

        /// <param name="name">A simple description of what we are scheduling, as this can the key to the scheduler. This needs to be unique.</param>
        /// <param name="action">Callback action we want to execute when this is executed</param>
        /// <param name="timeSpan">Delay after which we want to execute this again, for follow up actions</param>
        /// <param name="recurring">If <c>true</c> recurring.</param>
        /// <param name="delay">Delay.</param>
        public IDisposable Schedule(string name, Action action, TimeSpan timeSpan, bool recurring = false, TimeSpan delay = default(TimeSpan))
        {
            return Schedule (name, (date, deltaTime) => action (), timeSpan, recurring, delay);
        }

        public IDisposable Schedule(string name, Action<DateTime, float> action, TimeSpan timeSpan, bool recurring = false, TimeSpan delay = default(TimeSpan))
        {
            ScheduledAction sa;
            double nextExecutionEpoch;

            // The lock only protects the read of _epochTime. DoSchedule takes the lock again to
            // insert the action.
            lock (_lock)
            {
                // Example: with the clock at 100, a 2 s interval and a 0.5 s delay, the action is
                // due at 102.5.
                nextExecutionEpoch = _epochTime + timeSpan.TotalSeconds + delay.TotalSeconds;
                Log.Debug("Schedule timer: {0}, interval: {1}s", name, timeSpan.TotalSeconds.ToString());
            }

            sa = new ScheduledAction(this, action)
            {
                Name = name,
                Interval = timeSpan,
                Recurring = recurring,
                NextExecutionEpoch = nextExecutionEpoch
            };

            DoSchedule(sa);

            return sa;
        }
        #endregion

        /// <summary>
        /// A null predecessor means the action is due no later than the current head, so it becomes
        /// the new head.
        /// </summary>
        private void DoSchedule(ScheduledAction scheduledAction)
        {
            lock(_lock)
            {
                var predecessor = TryFindPredecessor (scheduledAction, _first);

                MoveBehind (scheduledAction, predecessor);
            }
        }

        internal void Cancel(ScheduledAction scheduledAction)
        {
            lock (_lock)
            {
                Remove (scheduledAction);
            }
        }

        /// <summary>
        /// Links the neighbours around the node and moves _first on when the node is the head. The
        /// node's own links are cleared so that MoveBehind starts from a clean state.
        /// </summary>
        private void Remove(ScheduledAction scheduledAction)
        {
            if (scheduledAction.PrevAction != null)
            {
                scheduledAction.PrevAction.NextAction = scheduledAction.NextAction;
            }
            else
            {
                _first = scheduledAction.NextAction;
            }

            if (scheduledAction.NextAction != null)
            {
                scheduledAction.NextAction.PrevAction = scheduledAction.PrevAction;
            }

            scheduledAction.PrevAction = null;
            scheduledAction.NextAction = null;
        }

        /// <summary>
        /// The node must already be unlinked. When it is put at the head, its PrevAction is not
        /// reset, so the code relies on it already being null.
        /// </summary>
        private void MoveBehind(ScheduledAction scheduledAction, ScheduledAction predecessor)
        {
            if (predecessor != null)
            {
                scheduledAction.PrevAction = predecessor;
                scheduledAction.NextAction = predecessor.NextAction;

                if (predecessor.NextAction != null)
                {
                    predecessor.NextAction.PrevAction = scheduledAction;
                }

                predecessor.NextAction = scheduledAction;
            }
            else
            {
                if (_first != null)
                {
                    _first.PrevAction = scheduledAction;
                }

                scheduledAction.NextAction = _first;
                _first = scheduledAction;
            }
        }

        /// <summary>
        /// Returns false at the first node that points to itself or whose neighbour does not point
        /// back to it.
        /// </summary>
        private bool Validate()
        {
            for (var sca = _first; sca != null; sca = sca.NextAction)
            {
                if (sca == sca.PrevAction || sca == sca.NextAction)
                {
                    return false;
                }

                if (sca.PrevAction != null && sca.PrevAction.NextAction != sca)
                {
                    return false;
                }

                if (sca.NextAction != null && sca.NextAction.PrevAction != sca)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the last node from startWith onward whose due time is strictly earlier than the
        /// given action's. New actions therefore go in front of actions due at the same time.
        /// Example: for due times 1, 3, 3 and a new action at 3, the node at 1 is returned.
        /// </summary>
        private static ScheduledAction TryFindPredecessor(ScheduledAction scheduledAction, ScheduledAction startWith)
        {
            ScheduledAction predecessor = null;

            for (var sca = startWith; sca != null; sca = sca.NextAction)
            {
                if (sca.NextExecutionEpoch >= scheduledAction.NextExecutionEpoch)
                {
                    break;
                }

                predecessor = sca;
            }

            return predecessor;
        }
    }
}
