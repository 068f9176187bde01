/*
 * Drives the time-limited event button. Every second it reads the event's availability and status
 * and redraws the button, timer and badge to match. Unavailable or unhandled states hide the
 * button's parent object; Preview, Running and Cooldown each re-show it, so a later tick can bring
 * it back. The badge is a check-mark controller created in InitNotificationBadge, and a click runs
 * OpenTimeLimitedEventCommand with the button's transform. Dispose stops the per-second timer
 * before the base cleanup.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.ExtraChallenge;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.TimeLimitedEvent
{
    public class TimeLimitedEventButtonViewController : NotificationButtonViewController
    {
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public TimeLimitedEventStateService TimeLimitedEventStateService { private get; set; }
        [Inject] public LocalisationService LocalisationService { private get; set; }

        private CheckMarkBadgeViewController notificationBadgeController;
        /// <summary>
        /// Handle for the per-second Refresh, released in Dispose.
        /// </summary>
        private System.IDisposable scheduledTimer;

        /// <summary>
        /// Casts the base view back to the event button type; the cast gives null for any other
        /// view type.
        /// </summary>
        private TimeLimitedEventButtonView view => base.view as TimeLimitedEventButtonView;

        /// <summary>
        /// Refreshes once right after base setup so the button is correct before the first
        /// scheduled tick.
        /// </summary>
        public void Init(TimeLimitedEventButtonView view)
        {
            base.Init(view);
            Refresh();
            scheduledTimer = Scheduler.ScheduleSecond(GetType().ToString(), Refresh);
        }

        /// <summary>
        /// Uses a CheckMarkBadgeViewController, which the state methods drive with check marks,
        /// exclamation marks and hiding.
        /// </summary>
        protected override void InitNotificationBadge()
        {
            notificationBadgeController = InjectionService.Inject(new CheckMarkBadgeViewController());
            notificationBadgeController.Init(view.NotificationBadge);
        }

        protected override void OnButtonClicked()
        {
            InjectionService
                .Inject(new OpenTimeLimitedEventCommand(view.ButtonTransform))
                .Execute();
        }

        private void Refresh()
        {
            // Hides the parent object rather than the button itself, which also hides everything
            // else under that parent.
            if (!TimeLimitedEventStateService.IsAvailable())
            {
                view.transform.parent.gameObject.SetActive(false);
                return;
            }

            var status = TimeLimitedEventStateService.State.GetCurrentEventStatus(Scheduler);
            
            switch (status)
            {
                case TimeLimitedEventStatus.Preview:
                    SetPreviewState();
                    break;
                case TimeLimitedEventStatus.Running:
                    SetRunningState();
                    break;
                case TimeLimitedEventStatus.Cooldown:
                    SetCooldownState();
                    break;
                // Any status besides the three handled ones hides the button the same way as an
                // unavailable event.
                default:
                    view.transform.parent.gameObject.SetActive(false);
                    break;
                    
            }
        }

        private void SetPreviewState()
        {
            view.transform.parent.gameObject.SetActive(true);
            
            // Preview has no countdown, and the badge only flags an event not yet seen.
            view.TimerContainer.SetActive(false);
            
            if (!TimeLimitedEventStateService.State.HasSeenNewEvent)
            {
                notificationBadgeController.DisplayExclamationMark();
            }
            else
            {
                notificationBadgeController.Hide();
            }
        }

        private void SetRunningState()
        {
            view.transform.parent.gameObject.SetActive(true);
            
            view.TimerContainer.SetActive(true);
            var endTime = TimeLimitedEventStateService.State.EndTime;
            // Time left is the end time minus the scheduler's current UTC time, e.g. 2h30m
            // remaining, formatted short and refreshed every tick.
            view.Timer.text = LocalisationService.GetShortLocalizedTimeSpan(endTime - Scheduler.UtcNow);

            // Claimable rewards take precedence over the unseen-event mark; with neither, the
            // badge is hidden.
            if (TimeLimitedEventStateService.CanRewardsBeClaimed()) {
                notificationBadgeController.DisplayCheckMark();
            }
            else if (!TimeLimitedEventStateService.State.HasSeenNewEvent)
            {
                notificationBadgeController.DisplayExclamationMark();
            }
            else
            {
                notificationBadgeController.Hide();
            }
        }

        private void SetCooldownState()
        {
            view.transform.parent.gameObject.SetActive(true);
            
            view.TimerContainer.SetActive(false);

            // In cooldown the badge is never hidden: a check mark when rewards can be claimed,
            // otherwise an exclamation mark.
            if (TimeLimitedEventStateService.CanRewardsBeClaimed()) {
                notificationBadgeController.DisplayCheckMark();
            }
            else
            {
                notificationBadgeController.DisplayExclamationMark();
            }
        }

        public override void Dispose()
        {
            scheduledTimer.SafeDispose();
            base.Dispose();
        }
    }
}
