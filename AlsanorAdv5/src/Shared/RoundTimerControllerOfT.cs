/*
 * Tracks a round's elapsed time by adding up the wall-clock gaps between ticks, and fires a
 * timeout command once the duration is passed. Start and Resume arm a scheduled Update callback on
 * a half-second interval, while Pause and timeout disarm it. Each Update injects and runs a fresh
 * update command with the running total, so the UI gets a refresh on every tick and at each
 * transition. Start must come first, because Update reads the stored duration and the scheduler
 * time set there.
 */
using System;
using JetBrains.Annotations;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Shared
{
    public interface IRoundTimerController
    {
        void Start(TimeSpan roundDuration);
        void Pause();
        void Resume();

        TimeSpan TimeElapsed { get; }
    }

    public class RoundTimerController<TUpdateCommand, TTimeoutCommand> : IRoundTimerController
        where TUpdateCommand : ITimerUpdateCommand, new()
        where TTimeoutCommand : ICommand, new()
    {
        [UsedImplicitly, Inject] public InjectionService InjectionService { private get; set; }

        [UsedImplicitly, Inject] public IScheduler Scheduler { private get; set; }

        private IDisposable timeoutSchedule;
        /// <summary>
        /// DateTime.MinValue means not paused; any other value marks an active pause and turns
        /// repeat Pause calls into no-ops.
        /// </summary>
        private DateTime lastPauseStartTime;
        private TimeSpan roundDuration;
        private DateTime lastUpdateTime;

        public bool IsActive { get; private set; }
        public TimeSpan TimeElapsed { get; private set; }

        public void Start(TimeSpan roundDuration)
        {
            TimeElapsed = TimeSpan.Zero;
            lastUpdateTime = Scheduler.UtcNow;
            lastPauseStartTime = DateTime.MinValue;

            this.roundDuration = roundDuration;

            StartTimeoutSchedule();
        }

        private void Update()
        {
            // Only the time since the previous tick is added, so paused time never counts, because
            // Resume moves lastUpdateTime forward.
            var elapsedDiff = Scheduler.UtcNow - lastUpdateTime;
            TimeElapsed += elapsedDiff;
            lastUpdateTime = Scheduler.UtcNow;

            InjectionService.Inject(new TUpdateCommand { }).Init(TimeElapsed).Execute();

            // The comparison is strict: in a 60 s round, elapsed 60.0 s keeps running and the tick
            // reaching 60.5 s times out. IsActive blocks re-entry from the Update inside
            // PauseTimeoutSchedule.
            if (IsActive && TimeElapsed > roundDuration)
            {
                Timeout();
            }
        }

        private void Timeout()
        {
            PauseTimeoutSchedule();

            InjectionService.Inject(new TTimeoutCommand { }).Execute();
        }

        public void Pause()
        {
            if (lastPauseStartTime == DateTime.MinValue)
            {
                lastPauseStartTime = Scheduler.UtcNow;

                PauseTimeoutSchedule();
            }
        }

        public void Resume()
        {
            lastPauseStartTime = DateTime.MinValue;
            lastUpdateTime = Scheduler.UtcNow;

            StartTimeoutSchedule();
        }

        private void PauseTimeoutSchedule()
        {
            // This is cleared before the final Update so that call cannot trigger Timeout again.
            IsActive = false;

            timeoutSchedule.SafeDispose();

            Update();
        }

        private void StartTimeoutSchedule()
        {
            timeoutSchedule.SafeDispose();

            timeoutSchedule = Scheduler.Schedule("round_timeout_schedule", Update, TimeSpan.FromSeconds(0.5));

            IsActive = true;

            Update();
        }
    }
}
