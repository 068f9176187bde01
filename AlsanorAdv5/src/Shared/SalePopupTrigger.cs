/*
 * Shows the reminder popup for whichever sale GetActiveSaleCommand reports as active, once in-app
 * purchasing is initialised. A holiday sale qualifies when its reminder is due and the store has
 * its product. A life-cycle sale qualifies when its own reminder check against the scheduler
 * passes. For a holiday sale, triggering runs its popup command. For a life-cycle sale, triggering
 * pushes out its next reminder time, loads its popup and sends a tracking event.
 */
using Alsanor.Coroutines;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.LifeCycleSales;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Shared
{
    public class SalePopupTrigger : IFeatureTrigger
    {
        [Inject] public LifeCycleSaleStateService LifeCycleSaleStateService { private get; set; }
        [Inject] public InAppPurchasingService InAppPurchasingService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }
        [Inject] public PopupLoader PopupLoader { private get; set; }
        [Inject] public HolidaySalesStateService HolidaySalesStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public ITrackingService TrackingService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        public bool CanTrigger()
        {
            // The sale checks run only when purchasing is initialised, so the holiday sale's store
            // product lookup happens only after that.
            return InAppPurchasingService.IsInitialised() && CanTriggerSale();
        }

        public void Trigger()
        {
            // The active sale is queried again here instead of reusing the CanTrigger result. A
            // sale type outside the two cases does nothing.
            var active = InjectionService.Inject(new GetActiveSaleCommand()).Execute().Value;
            switch (active)
            {
                case GetActiveSaleCommand.Sale.HolidaySale:
                    TriggerHolidaySalePopup();
                    break;
                case GetActiveSaleCommand.Sale.LifeCycleSale:
                    TriggerLifeCycleSalePopup();
                    break;
            }
        }

        private bool CanTriggerSale()
        {
            var canTrigger = false;
            var active = InjectionService.Inject(new GetActiveSaleCommand()).Execute();
            // With no active sale the result stays false.
            if (active.HasValue)
            {
                if(active == GetActiveSaleCommand.Sale.HolidaySale)
                {
                    canTrigger = HolidaySalesStateService.ShouldShowReminder()
                                 && InAppPurchasingService.GetStoreProduct(HolidaySalesStateService.GetProductId()).HasValue;
                }
                else if (active == GetActiveSaleCommand.Sale.LifeCycleSale)
                {
                    // Once the command reports a life-cycle sale, CurrentSale is read directly.
                    var lifeCycleSaleState = LifeCycleSaleStateService.CurrentSale.Value;
                    canTrigger = lifeCycleSaleState.ShouldShowReminder(Scheduler);
                }
            }

            return canTrigger;
        }

        private void TriggerHolidaySalePopup()
        {
            ErrorAnalyticsService.AddBreadcrumb("trigger sale popup");

            InjectionService.Inject(new OpenHolidaySalePopupCommand(false)).Execute();
        }

        private void TriggerLifeCycleSalePopup()
        {
            ErrorAnalyticsService.AddBreadcrumb("trigger lifecycle sale popup");

            // Pushes the next reminder time out before the popup loads and the event is tracked.
            UpdateLifeCyclePopupReminderTime();

            PopupLoader.Load<LifeCycleSalesPopupRoot, LifeCycleSalesPopupController>(true,
                controller => controller.Init(LifeCycleSaleStateService.CurrentSale.Value)).StartAndCatch();

            Track();
        }

        private void UpdateLifeCyclePopupReminderTime()
        {
            LifeCycleSaleState state = LifeCycleSaleStateService.CurrentSale.Value;
            var delta = state.PackageConfig.ReminderCooldown;
            // For example, a ReminderCooldown of 3600 at a UtcNow of 12:00 gives a next reminder
            // time of 13:00 UTC.
            var time = Scheduler.UtcNow.AddSeconds(delta);
            // The time is computed outside the save and assigned to the current sale inside a game
            // state save.
            GameStateService.Save(() => LifeCycleSaleStateService.CurrentSale.Value.NextReminderTime = time);
        }

        private void Track()
        {
            var sale = LifeCycleSaleStateService.CurrentSale.Value;
            var trackParams = new Dictionary<string, object>();
            trackParams.SafeAdd("user_action", "popup_force");
            // Seconds left until the sale ends, cut to a whole number, so 90.7 seconds left gives
            // 90.
            trackParams.SafeAdd("time_remaining", (long)(sale.EndTime - Scheduler.UtcNow).TotalSeconds);
            trackParams.SafeAdd("urgency", sale.IsSaleEndingSoon(Scheduler));
            trackParams.SafeAdd("segment", sale.Segment);
            trackParams.SafeAdd("package_id", sale.PackageId);
            TrackingService.Track("lco", trackParams);
        }
    }
}
