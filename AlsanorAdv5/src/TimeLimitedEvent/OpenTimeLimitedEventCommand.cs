/*
 * Opens the popup that matches the current phase of the time-limited event. Execute first marks a
 * new event as seen and refreshes the island event button. It then asks the event state for its
 * status against the scheduler clock. Preview loads the preview popup, Running and Cooldown load a
 * popup chosen by the configured event type, and any other status only writes a debug log. The
 * RectTransform given at construction is passed to the init call of whichever popup opens.
 */
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.FullscreenReward;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Logger = NLog.Log;

namespace Alsanor.Adv5.TimeLimitedEvent
{
    public class OpenTimeLimitedEventCommand : ICommand
    {
        private readonly Logger Log = Logger.Logger<OpenTimeLimitedEventCommand>();
        /// <summary>
        /// Passed unchanged to the Init or InitCooldown call of the popup being opened.
        /// </summary>
        private readonly RectTransform origin;

        [Inject]
        public IScheduler Scheduler { private get; set; }
        [Inject]
        public TimeLimitedEventStateService TimeLimitedEventStateService { private get; set; }
        [Inject]
        public IGameStateService GameStateService { private get; set; }
        [Inject]
        public PopupLoader PopupLoader { private get; set; }
        [Inject]
        public IslandUIController IslandUIController { private get; set; }

        public OpenTimeLimitedEventCommand(RectTransform origin)
        {
            this.origin = origin;
        }

        public void Execute()
        {
            // The seen flag is only written while it is still false, so the save and the button
            // refresh happen once per new event rather than on every open.
            if (!TimeLimitedEventStateService.State.HasSeenNewEvent)
            {
                GameStateService.Save(() => TimeLimitedEventStateService.SetHasSeenNewEvent());
                // Redraws the event button on the island UI after the seen flag change.
                IslandUIController.RefreshButton<IslandUI.TimeLimitedEventButtonViewController>();
            }

            // Each handled status records an Open tracking event before loading its popup; the
            // default branch records nothing.
            switch (TimeLimitedEventStateService.State.GetCurrentEventStatus(Scheduler))
            {
                case TimeLimitedEventStatus.Preview:
                {
                    TimeLimitedEventStateService.TrackTokenEvent(TimeLimitedEventStateService.TrackingUserAction.Open);
                    PopupLoader.Load<TimeLimitedEventPreviewPopupRoot, TimeLimitedEventPreviewPopupController>(true, controller => controller.Init(origin)).StartAndCatch();
                    break;
                }
                case TimeLimitedEventStatus.Running:
                {
                    TimeLimitedEventStateService.TrackTokenEvent(TimeLimitedEventStateService.TrackingUserAction.Open);
                    OpenRunningEventPopup();
                    break;
                }

                case TimeLimitedEventStatus.Cooldown:
                {
                    TimeLimitedEventStateService.TrackTokenEvent(TimeLimitedEventStateService.TrackingUserAction.Open);
                    OpenRunningEventCooldownPopup();
                    break;
                }
                default:
                    Debug.Log("Nothing happened!");
                    break;
            }
        }

        private void OpenRunningEventPopup()
        {
            // Only "token_event" has a running popup; any other event type logs a warning and
            // opens nothing.
            switch (TimeLimitedEventStateService.State.Config.EventType)
            {
                case "token_event":
                    PopupLoader.Load<TokenEventPopupRoot, TokenEventPopupController>(true, controller => controller.Init(origin)).StartAndCatch();
                    break;
                default:
                    Log.Warn("No popup for event type: " + TimeLimitedEventStateService.State.Config.EventType);
                    break;
            }
        }

        private void OpenRunningEventCooldownPopup()
        {
            // Loads the same token event popup as the running branch, but calls InitCooldown on it
            // instead of Init.
            switch (TimeLimitedEventStateService.State.Config.EventType)
            {
                case "token_event":
                    PopupLoader.Load<TokenEventPopupRoot, TokenEventPopupController>(true, controller => controller.InitCooldown(origin)).StartAndCatch();
                    break;
                default:
                    Log.Warn("No popup for event type: " + TimeLimitedEventStateService.State.Config.EventType);
                    break;
            }
        }
    }
}
