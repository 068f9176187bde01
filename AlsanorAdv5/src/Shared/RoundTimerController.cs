/*
 * Measures a round's elapsed time by polling the scheduler every 0.5 seconds and adding the
 * wall-clock time since the last poll. It shows the remaining time through a
 * ClubEventTimerViewController and calls Timeout once the elapsed time passes the round duration.
 * The expected order is Init, then Start, then any number of Pause and Resume calls. Dispose
 * cancels the polling.
 */
using System;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Shared
{
    public class RoundTimerController : IDisposable
    {
        [Inject] public InjectionService InjectionService { protected get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }
        public bool IsActive { get; private set; }
        public TimeSpan TimeElapsed { get; private set; }

        private ClubEventTimerViewController timerViewController;
        private IDisposable timeoutSchedule;
        private TimeSpan roundDuration;
        private DateTime lastUpdateTime;

        public void Init(ClubEventTimerView view, TimeSpan roundDuration, int urgencyTime)
        {
            this.roundDuration = roundDuration;
            timerViewController = InjectionService.Inject<ClubEventTimerViewController>(new ClubEventTimerViewController());
            timerViewController.Init(view, roundDuration, urgencyTime);
        }

        public void Dispose()
        {
            timeoutSchedule.SafeDispose();
        }

        public void Start()
        {
            TimeElapsed = TimeSpan.Zero;
            lastUpdateTime = Scheduler.UtcNow;
            StartTimeoutSchedule();
        }

        public void Pause()
        {
            PauseTimeoutSchedule();
        }

        public void Resume()
        {
            // Resetting the reference time keeps paused time out of TimeElapsed. For example,
            // after a 30-second pause, the first update after Resume adds almost nothing.
            lastUpdateTime = Scheduler.UtcNow;
            StartTimeoutSchedule();
        }

        /// <summary>
        /// The base version only stops polling. Subclasses can add their own end-of-round handling.
        /// </summary>
        protected virtual void Timeout()
        {
            PauseTimeoutSchedule();
        }

        private void Update()
        {
            UpdateTime();
            UpdateTimer();
            // The comparison is strict and is only checked every 0.5 seconds, so a 60-second round
            // times out at the first poll past 60 seconds. The shown remaining time can dip just
            // below zero before that happens.
            var timeIsUp = IsActive && TimeElapsed > roundDuration;
            if (timeIsUp) { Timeout(); }
        }

        private void UpdateTime()
        {
            var currentTime = Scheduler.UtcNow;
            var elapsedTime = currentTime - lastUpdateTime;
            TimeElapsed += elapsedTime;
            lastUpdateTime = Scheduler.UtcNow;
        }

        private void UpdateTimer()
        {
            timerViewController.Update(roundDuration - TimeElapsed);
        }

        private void PauseTimeoutSchedule()
        {
            IsActive = false;
            timeoutSchedule.SafeDispose();
        }

        private void StartTimeoutSchedule()
        {
            // Disposing first means a Resume while the timer is running replaces the schedule
            // instead of adding a second one.
            timeoutSchedule.SafeDispose();
            timeoutSchedule = Scheduler.Schedule(GetType().Name, Update, TimeSpan.FromSeconds(0.5), true);
            IsActive = true;
            // The immediate update refreshes the label without waiting half a second for the first
            // poll.
            Update();
        }
    }
}
