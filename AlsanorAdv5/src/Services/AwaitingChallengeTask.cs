using System;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// A slot cooling down after its task was collected: no requirement or reward, only the time
    /// (WaitingDue) when the slot may get a new task. It is never finished, and the wait itself
    /// has nothing to show, so only the end of the timer counts as news.
    /// </summary>
    public class AwaitingChallengeTask : ChallengeTask
    {
        [Inject]
        public IScheduler Scheduler { private get; set; }

        public AwaitingChallengeTask(ChallengeTaskState state) : base(state)
        {
        }

        public override bool WasStateChangeSeen
        {
            get { return true; }
        }

        public override bool IsTaskFinished()
        {
            return false;
        }

        public override bool IsActionAvailable()
        {
            return false;
        }

        public bool IsTimerComplete()
        {
            return Scheduler.UtcNow >= state.WaitingDue;
        }

        /// <summary>
        /// Zero once the timer is complete.
        /// </summary>
        public TimeSpan GetRemainingTime()
        {
            var remaining = state.WaitingDue - Scheduler.UtcNow;
            return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
        }
    }
}
