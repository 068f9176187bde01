using System;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// One job of the Scheduler, linked into its list ordered by NextExecutionEpoch. Disposing it
    /// takes it out of the list, so it never runs again.
    /// </summary>
    public class ScheduledAction : IDisposable
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private readonly Scheduler scheduler;
        private readonly Action<DateTime, float> action;
        private double lastExecutionEpoch = double.NaN;
        private ScheduledAction nextAction;

        public ScheduledAction(Scheduler scheduler, Action<DateTime, float> action)
        {
            this.scheduler = scheduler;
            this.action = action;
        }

        public string Name { get; set; }

        public TimeSpan Interval { get; set; }

        public bool Recurring { get; set; }

        /// <summary>
        /// Unix seconds of scheduler time at which the job is next due.
        /// </summary>
        public double NextExecutionEpoch { get; set; }

        public ScheduledAction PrevAction { get; set; }

        /// <summary>
        /// A job taken out of the list by its cancel keeps the one that followed it, so the
        /// scheduler's scan that ran it goes on behind it.
        /// </summary>
        public ScheduledAction NextAction
        {
            get { return nextAction; }
            set
            {
                if (value != null || !IsCanceled)
                {
                    nextAction = value;
                }
            }
        }

        public bool IsCanceled { get; private set; }

        /// <summary>
        /// Runs the job with the scheduler's current time and the seconds passed since its last run
        /// (its interval on the first run). A recurring job moves its due time on by its interval;
        /// any other job is done and leaves the list.
        /// </summary>
        public void Execute()
        {
            if (IsCanceled)
            {
                return;
            }

            double now = scheduler.UtcTimeStamp;
            float deltaTime = double.IsNaN(lastExecutionEpoch) ? (float)Interval.TotalSeconds : (float)(now - lastExecutionEpoch);
            lastExecutionEpoch = now;

            try
            {
                action(Epoch.AddSeconds(now), deltaTime);
            }
            finally
            {
                if (Recurring && !IsCanceled)
                {
                    NextExecutionEpoch += Interval.TotalSeconds;
                    // A job that fell far behind catches up once instead of running every missed tick.
                    if (NextExecutionEpoch < now)
                    {
                        NextExecutionEpoch = now + Interval.TotalSeconds;
                    }
                }
                else
                {
                    Dispose();
                }
            }
        }

        public void Dispose()
        {
            if (IsCanceled)
            {
                return;
            }

            IsCanceled = true;
            scheduler.Cancel(this);
        }

        public override string ToString()
        {
            return string.Format("{0} due {1}", Name, NextExecutionEpoch);
        }
    }
}
