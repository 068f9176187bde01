/*
 * Drives the preview popup shown before a time-limited event starts, with a countdown to its
 * start. Init fills the localised texts, hooks the close inputs and writes the countdown once. It
 * then schedules the countdown every second and hides the HUD before displaying the popup. Once
 * the event status turns Running, the popup closes itself, restores the island HUD and reruns
 * OpenTimeLimitedEventCommand with the same origin, so that the running popup opens instead.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using IDisposable = System.IDisposable;

namespace Alsanor.Adv5.TimeLimitedEvent
{
    public class TimeLimitedEventPreviewPopupController : PopupSceneController<TimeLimitedEventPreviewPopupController, TimeLimitedEventPreviewPopupRoot>
    {
        [Inject]
        public TimeLimitedEventConfigService TimeLimitedEventConfigService { private get; set; }
        [Inject]
        public TimeLimitedEventStateService TimeLimitedEventStateService { private get; set; }

        /// <summary>
        /// Handle of the per-second countdown schedule; it is disposed in RemoveListeners so ticks
        /// stop once the popup closes.
        /// </summary>
        private IDisposable countdownScheduler;
        private RectTransform origin;

        public IEnumerator Init(RectTransform origin)
        {
            this.origin = origin;
            AddLocalisation();
            AddListeners();
            // Called once before scheduling, so the countdown text is filled right away rather
            // than after the first tick.
            UpdateCountdown();

            countdownScheduler = Scheduler.ScheduleSecond(GetType().ToString(), UpdateCountdown);
            return InjectionService.Inject(new HideHudCommand()).Execute().ContinueWith(() => Display(origin));
        }

        private void AddLocalisation()
        {
            var eventType = TimeLimitedEventStateService.State.Config.EventType;
            SceneRoot.Title.text = LocalisationService.GetText(string.Format(TimeLimitedEventPopupConstants.PreviewTitleScheme, eventType));
            SceneRoot.NextEvent.text = LocalisationService.GetText(string.Format(TimeLimitedEventPopupConstants.PreviewCountdownScheme, eventType));
            SceneRoot.MoreInfo.text = LocalisationService.GetText(string.Format(TimeLimitedEventPopupConstants.PreviewDescriptionScheme, eventType));
        }

        protected override void AddListeners()
        {
            AddListeners(SceneRoot.CloseButton);
            // Tapping the touch blocker closes the popup through OnCloseAction, the same path as
            // the close button.
            SceneRoot.TouchBlocker.onClick.AddListener(_ => OnCloseAction());
        }

        protected override void RemoveListeners()
        {
            countdownScheduler.SafeDispose();
            SceneRoot.TouchBlocker.onClick.RemoveAllListeners();
            base.RemoveListeners();
        }

        private void UpdateCountdown()
        {
            // Time left is StartTime minus now: with a start of 12:00:00 and a current time of
            // 11:58:30 the span is 1 minute 30 seconds, which GetShortLocalizedTimeSpan turns into
            // text.
            SceneRoot.Countdown.text = LocalisationService.GetShortLocalizedTimeSpan((TimeLimitedEventStateService.State.StartTime - Scheduler.UtcNow));

            if (TimeLimitedEventStateService.State.GetCurrentEventStatus(Scheduler) == TimeLimitedEventStatus.Running)
            {
                CloseAsync().ContinueWith(() => InjectionService.Inject(new OpenTimeLimitedEventCommand(origin)).Execute()).StartAndCatch();
            }
        }

        private IEnumerator CloseAsync()
        {
            // Hides the popup, then shows the island HUD group again, undoing the HideHudCommand
            // run in Init.
            return HideAndAwait()
                .ContinueWith(() => InjectionService.Inject(new DisplayHudCommand(HudGroupType.Island)).Execute());
        }

        protected override void OnCloseAction()
        {
            CloseAsync().StartAndCatch();
        }

        public override void Dispose()
        {
            // Releases the listeners and the countdown schedule before the base dispose.
            RemoveListeners();
            base.Dispose();
        }
    }
}
