using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.LifeCycleSales;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using static Alsanor.Adv5.Core.CoroutinesExtension;
using static Alsanor.Adv5.Core.TransformExtensions;
using Random = UnityEngine.Random;

namespace Alsanor.Adv5.IslandUI
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    /// <summary>
    /// Runs the island button for the current life-cycle sale. A TimerCountdownController draws the
    /// countdown, and a click opens the sale popup and sends an "lco" tracking event. Enabling
    /// captures the current sale from LifeCycleSaleStateService, points the timer at its end time,
    /// and schedules Refresh every second. Refresh disables the button once the sale stops running.
    /// Disabling and Dispose both dispose the timer and the schedule, and Init adds the click
    /// listener that Dispose removes.
    /// </summary>
    public class LifeCycleSaleButtonViewController : AnimatedIslandButtonController
    {
        private LifeCycleSaleButtonView view;
        /// <summary>
        /// Captured on SetEnabled(true); OnButton and Track read its Value, so they depend on an
        /// earlier enable having set it.
        /// </summary>
        private OptionalResult<LifeCycleSaleState> saleState;
        private TimerCountdownController timerController;
        private IDisposable endSaleSchedule;

        [Inject]
        public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        [Inject]
        public LifeCycleSaleStateService LifeCycleSaleStateService { private get; set; }

        [Inject]
        public IScheduler Scheduler { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        public void Init(LifeCycleSaleButtonView buttonView)
        {
            view = buttonView;
            view.Button.onClick.AddListener(OnButton);
            Init(buttonView.Animator, buttonView.gameObject);
        }

        private void OnButton()
        {
            ErrorAnalyticsService.AddBreadcrumb("trigger lifecycle sale popup");
            // The popup is initialized with the captured sale; tracking runs as soon as loading
            // has been started.
            PopupLoader.Load<LifeCycleSalesPopupRoot, LifeCycleSalesPopupController>(controller => controller.Init(saleState.Value)).StartAndCatch();
            Track();
        }

        private void Track()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.SafeAdd("user_action", "open");
            // Whole seconds left, truncated by the cast, so 90.7 s becomes 90; negative if the end
            // time has already passed.
            data.SafeAdd("time_remaining", (long)(saleState.Value.EndTime - Scheduler.UtcNow).TotalSeconds);
            data.SafeAdd("urgency", saleState.Value.IsSaleEndingSoon(Scheduler));
            data.SafeAdd("segment", saleState.Value.Segment);
            data.SafeAdd("package_id", saleState.Value.PackageId);
            TrackingService.Track("lco", data);
        }

        public override Future<object> SetEnabled(bool value)
        {
            if (value == IsEnabled)
            {
                return Coroutines.Start(Coroutines.Empty());
            }

            if (value)
            {
               
                // Assumes a current sale exists whenever the button is being enabled.
                saleState = LifeCycleSaleStateService.CurrentSale.Value;
                DateTime endSale = saleState.Value.EndTime;
                InitTimerController(endSale);

                endSaleSchedule.SafeDispose();
                // Keyed by the short type name; the schedule drives Refresh, which watches for the
                // sale's end.
                endSaleSchedule = Scheduler.ScheduleSecond(GetType().Name, Refresh);
            }
            else
            {
                DisposeScheduledActions();
            }

            return base.SetEnabled(value);
        }

        private void InitTimerController(DateTime endTime)
        {
            if (timerController == null)
            {
                // The timer is created once and reused; later enables only move its end time.
                timerController = InjectionService.Inject(new TimerCountdownController(view.Text, endTime, "!", string.Empty));
                timerController.Init();
            }
            else
            {
                timerController.ChangeEndTime(endTime);
            }
        }

        public override void Refresh()
        {
            // While the captured sale is running nothing changes; otherwise the button is hidden.
            if (saleState.HasValue && saleState.Value.IsSaleRunning(Scheduler))
            {
                return;
            }

            // SetEnabled(false) disposes the schedules only if the button was enabled, so the
            // explicit call below also covers an already disabled button.
            SetEnabled(false);
            DisposeScheduledActions();
        }

        public override void Dispose()
        {
            DisposeScheduledActions();
            // Removes the OnButton listener added in Init.
            view.Button.RemoveAllButtonListeners();
            base.Dispose();
        }

        private void DisposeScheduledActions()
        {
            timerController.SafeDispose();
            endSaleSchedule.SafeDispose();
        }
    }
}
