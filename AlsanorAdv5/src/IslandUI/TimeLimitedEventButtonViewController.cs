/*
 * Runs the time-limited event HUD button as a state machine over Preview, Running and Cooldown,
 * showing a countdown while running and a check mark or exclamation badge for claimable rewards or
 * unseen news. Refresh picks the state, applies it and schedules another Refresh at the next
 * boundary; Running and Cooldown also start a per-state update through the scheduler. Both
 * scheduled handles live in fields, are replaced when rescheduled and are disposed when the button
 * is disabled or disposed. Any other status disables the button.
 */
using System;
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using UnityEngine.UI;
using Alsanor.Adv5.TimeLimitedEvent;
using Alsanor.Adv5.ExtraChallenge;

namespace Alsanor.Adv5.IslandUI
{
    /// <summary>
    /// Adds the countdown text and the container that shows or hides it.
    /// </summary>
    public class TimeLimitedEventButtonView : NotificationIslandButtonView
    {
        public TextMeshProUGUI Timer;
        public GameObject TimerContainer;
    }

    public class TimeLimitedEventButtonViewController : NotificationIslandButtonController
    {
        /// <summary>
        /// Used instead of the base badge controller; since InitNotificationBadge is overridden,
        /// the base NotificationBadgeController is never set for this button.
        /// </summary>
        private CheckMarkBadgeViewController notificationBadgeController;
        /// <summary>
        /// Pending one-off Refresh at the next status boundary.
        /// </summary>
        private IDisposable scheduledRefresh;
        /// <summary>
        /// Pending ScheduleSecond update of badge and timer for the current state.
        /// </summary>
        private IDisposable scheduledStateUpdate;

        [Inject]
        public IScheduler Scheduler
        {
            private get;
            set;
        }

        [Inject]
        public TimeLimitedEventStateService TimeLimitedEventStateService
        {
            private get;
            set;
        }

        [Inject]
        public LocalisationService LocalisationService
        {
            private get;
            set;
        }

        /// <summary>
        /// Casts the base view field, so Init must have been given a TimeLimitedEventButtonView.
        /// </summary>
        private TimeLimitedEventButtonView view
        {
            get { return (TimeLimitedEventButtonView)NotificationIslandButtonView; }
        }

        /// <summary>
        /// base.Init runs the overridden InitNotificationBadge, so the check mark badge exists
        /// before Refresh uses it.
        /// </summary>
        public void Init(TimeLimitedEventButtonView view)
        {
            base.Init(view);
            Refresh();
        }

        protected override void InitNotificationBadge()
        {
            notificationBadgeController = InjectionService.Inject(new CheckMarkBadgeViewController());
            notificationBadgeController.Init(view.NotificationBadge);
        }

        protected override void OnButtonClicked()
        {
            InjectionService.Inject(new OpenTimeLimitedEventCommand(view.ButtonTransform)).Execute();
        }

        /// <summary>
        /// Disabling cancels both scheduled callbacks first, so no refresh or update runs for a
        /// hidden button.
        /// </summary>
        public override Alsanor.Coroutines.Future<object> SetEnabled(bool value)
        {
            if (!value)
            {
                DisposeScheduledEvents();
            }

            return base.SetEnabled(value);
        }

        public override void Refresh()
        {
            switch (TimeLimitedEventStateService.State.GetCurrentEventStatus(Scheduler))
            {
                case TimeLimitedEventStatus.Preview:
                    SetPreviewState();
                    // Example: 3 hours before start, the next Refresh runs at start time and
                    // switches to Running.
                    ScheduleRefresh(TimeLimitedEventStateService.State.StartTime - Scheduler.UtcNow);
                    break;
                case TimeLimitedEventStatus.Running:
                    SetRunningState();
                    ScheduleRefresh(TimeLimitedEventStateService.State.EndTime - Scheduler.UtcNow);
                    break;
                case TimeLimitedEventStatus.Cooldown:
                    SetCooldownState();
                    // End time plus the configured cooldown hours; an end at 18:00 with 24
                    // cooldown hours refreshes at 18:00 the next day.
                    ScheduleRefresh(TimeLimitedEventStateService.State.EndTime.AddHours(TimeLimitedEventStateService.State.Config.CooldownInHours) - Scheduler.UtcNow);
                    break;
                default:
                    // No refresh is scheduled here and disabling disposes any pending one, so the
                    // button stays off until Refresh is called again from outside.
                    SetEnabled(false);
                    break;
            }
        }

        private void SetPreviewState()
        {
            SetEnabled(true);
            view.TimerContainer.SetActive(false);

            // Preview has no timer and flags only an event the player has not yet seen.
            if(!TimeLimitedEventStateService.State.HasSeenNewEvent)
            {
                notificationBadgeController.DisplayExclamationMark();
            }
            else
            {
                notificationBadgeController.Hide(true);
            }
        }

        private void SetRunningState()
        {
            SetEnabled(true);
            view.TimerContainer.SetActive(true);
            ScheduleStateUpdate(UpdateRunningState);
        }

        /// <summary>
        /// The timer text is rewritten with the remaining time on each call.
        /// </summary>
        private void UpdateRunningState()
        {
            DateTime endTime = TimeLimitedEventStateService.State.EndTime;
            view.Timer.text = LocalisationService.GetShortLocalizedTimeSpan(endTime - Scheduler.UtcNow);

            // Badge priority: claimable rewards, then an unseen event, otherwise hidden.
            if (TimeLimitedEventStateService.CanRewardsBeClaimed())
            {
                notificationBadgeController.DisplayCheckMark();
            }
            else if (!TimeLimitedEventStateService.State.HasSeenNewEvent)
            {
                notificationBadgeController.DisplayExclamationMark();
            }
            else
            {
                notificationBadgeController.Hide(true);
            }
        }

        private void SetCooldownState()
        {
            SetEnabled(true);
            view.TimerContainer.SetActive(false);
            ScheduleStateUpdate(UpdateCooldownState);
        }

        /// <summary>
        /// In cooldown the badge is never hidden; once the cooldown has been seen the button is
        /// disabled, which also cancels this update.
        /// </summary>
        private void UpdateCooldownState()
        {
            if (TimeLimitedEventStateService.CanRewardsBeClaimed())
            {
                notificationBadgeController.DisplayCheckMark();
            }
            else
            {
                notificationBadgeController.DisplayExclamationMark();
            }

            if (TimeLimitedEventStateService.State.HasSeenCoolDown)
            {
                SetEnabled(false);
            }
        }

        private void ScheduleRefresh(TimeSpan timeSpan)
        {
            // Disposing first keeps at most one pending Refresh; the type name is passed as the
            // first scheduling argument.
            scheduledRefresh.SafeDispose();
            scheduledRefresh = Scheduler.Schedule(this.GetType().ToString(), Refresh, timeSpan);
        }

        private void ScheduleStateUpdate(Action refreshMethod)
        {
            scheduledStateUpdate.SafeDispose();

            // Runs once at once so the badge and timer are correct before the first scheduled
            // call.
            refreshMethod();

            scheduledStateUpdate = Scheduler.ScheduleSecond(this.GetType().ToString(), refreshMethod);
        }

        public override void Dispose()
        {
            // Scheduled callbacks are cancelled before the base removes click listeners.
            DisposeScheduledEvents();
            base.Dispose();
        }

        private void DisposeScheduledEvents()
        {
            scheduledRefresh.SafeDispose();
            scheduledStateUpdate.SafeDispose();
        }
    }
}
