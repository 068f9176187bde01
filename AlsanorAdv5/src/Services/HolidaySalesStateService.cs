/*
 * Runs the lifecycle of a holiday sale over HolidaySalesState: activating one from a config,
 * reminding, expiring it on purchase or after its last chance, and reporting status. A new sale
 * has EndTime set Duration seconds after now and NextReminderTime at DateTime.MinValue, which
 * marks it as never shown. Expiring a sale adds its id to PreviousSales, which stops that config
 * from activating again, and moves EndTime back far enough that the sale is neither active nor in
 * its last chance. Status checks also require HolidaySalesConfigService to still know the sale's
 * id. Init must run before any other method.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class HolidaySalesStateService
    {
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public HolidaySalesConfigService HolidaySalesConfigService { private get; set; }
        [Inject] public ITrackingService TrackingService { private get; set; }

        private HolidaySalesState state;

        public void Init(HolidaySalesState state)
        {
            this.state = state;
        }
        
        public IEnumerable<string> PreviousSales()
        {
            return state.PreviousSales;
        }

        /// <summary>
        /// Does nothing for a null config, while a sale still counts as active, or for an id
        /// already in PreviousSales. Otherwise the new sale replaces whatever ActiveSale held.
        /// </summary>
        public void TryToActivateSale(HolidaySaleConfig config)
        {
            if (config == null)
            {
                return;
            }
            if (IsSaleActive())
            {
                return;
            }
            if (state.PreviousSales.Contains(config.Id))
            {
                return;
            }
            
            CreateSaleStateFromConfig(config);
        }

        /// <summary>
        /// When the sale is in its last-chance window, it is expired and tracked. When it is
        /// active, its next reminder is pushed 24 hours ahead.
        /// </summary>
        public void SetSaleShown()
        {
            if (state.ActiveSale == null)
            {
                return;
            }
            var isLastChance = state.ActiveSale.IsLastChance(Scheduler.UtcNow);
            var isActive = state.ActiveSale.IsActive(Scheduler.UtcNow);
            
            if (isLastChance)
            {
                ExpireActiveSale();
                return;
            }
            if (isActive)
            {
                RemindUserLater();
            }
        }

        /// <summary>
        /// Includes the last-chance window, so a sale past its end still counts as active here for
        /// 24 hours, as long as its config exists.
        /// </summary>
        public virtual bool IsSaleActive()
        {
            if (state.ActiveSale == null)
            {
                return false;
            }
            var isLastChance = state.ActiveSale.IsLastChance(Scheduler.UtcNow);
            var isActive = state.ActiveSale.IsActive(Scheduler.UtcNow);
            var isValidSale = HolidaySalesConfigService.HasSaleConfig(state.ActiveSale.Id);
            return (isActive || isLastChance) && isValidSale;
        }

        public bool IsSaleExpired()
        {
            if (state.ActiveSale == null)
            {
                return true;
            }

            return !IsSaleActive() && !state.PreviousSales.Contains(state.ActiveSale.Id);
        }
        
        public void PurchaseSale()
        {
            ExpireSale(state.ActiveSale);
        }

        public void ExpireActiveSale()
        {
            ExpireSale(state.ActiveSale);
            SendExpiryTracking(state.ActiveSale);
        }
        
        /// <summary>
        /// Zero both when no sale is active and during the last-chance window, so the countdown
        /// never shows a negative span.
        /// </summary>
        public System.TimeSpan GetTimeLeft()
        {
            return IsSaleActive() && !state.ActiveSale.IsLastChance(Scheduler.UtcNow)
                ? state.ActiveSale.GetTimeLeft(Scheduler.UtcNow)
                : System.TimeSpan.Zero;
        }

        public bool IsLastChance()
        {
            return state.ActiveSale != null && state.ActiveSale.IsLastChance(Scheduler.UtcNow);
        }

        public string GetSaleId()
        {
            return state.ActiveSale == null ? null : state.ActiveSale.Id;
        }

        public string GetProductId()
        {
            return state.ActiveSale == null ? null : state.ActiveSale.ProductId;
        }

        public bool IsFirstTimeShowing()
        {
            return state.ActiveSale != null && state.ActiveSale.NextReminderTime == System.DateTime.MinValue;
        }

        /// <summary>
        /// A freshly created sale qualifies at once, since any current time is after
        /// DateTime.MinValue.
        /// </summary>
        public bool ShouldShowReminder()
        {
            return IsSaleActive() && state.ActiveSale.IsActiveAndPassedReminder(Scheduler.UtcNow);
        }
        
        private void RemindUserLater()
        {
            state.ActiveSale.NextReminderTime = Scheduler.UtcNow.AddHours(HolidaySaleState.NextReminderInHours);
        }
        
        private void CreateSaleStateFromConfig(HolidaySaleConfig holidaySaleConfig)
        {
            state.ActiveSale = new HolidaySaleState()
            {
                Id = holidaySaleConfig.Id,
                ProductId = holidaySaleConfig.ProductId,
                EndTime = Scheduler.UtcNow.AddSeconds(holidaySaleConfig.Duration),
                NextReminderTime = System.DateTime.MinValue,
            };
        }

        private void ExpireSale(HolidaySaleState holidaySale)
        {
            if (holidaySale == null)
            {
                return;
            }
            var saleId = holidaySale.Id;
            if (!string.IsNullOrEmpty(saleId) && !state.PreviousSales.Contains(saleId))
            {
                state.PreviousSales.Add(saleId);
            }
            // Sets EndTime 25 hours in the past. The sale is then no longer active, and since 25
            // exceeds LastChanceInHours, it is also past its last-chance window.
            holidaySale.EndTime = Scheduler.UtcNow.AddHours(-(HolidaySaleState.LastChanceInHours + 1));
        }

        private void SendExpiryTracking(HolidaySaleState holidaySale)
        {
            if (holidaySale == null)
            {
                return;
            }
            // The reason is a comma-terminated list of the matching flags, for example
            // "inactive,no_sale_config,", and it is empty when none apply.
            var isLastChance = state.ActiveSale.IsLastChance(Scheduler.UtcNow);
            var isActive = state.ActiveSale.IsActive(Scheduler.UtcNow);
            var isValidSale = HolidaySalesConfigService.HasSaleConfig(state.ActiveSale.Id);
            var expireReason = string.Empty;
            if (isLastChance)
            {
                expireReason += "last_chance,";
            }
            if (!isActive)
            {
                expireReason += "inactive,";
            }
            if (!isValidSale)
            {
                expireReason += "no_sale_config,";
            }

            var parameters = new Dictionary<string, object>();
            parameters.SafeAdd("step", "expired");
            parameters.SafeAdd("flow", expireReason);
            parameters.SafeAdd("item", holidaySale.ProductId);
            parameters.SafeAdd("stype", holidaySale.Id);
            TrackingService.Track("pay_funnel", parameters);
        }
    }
}
