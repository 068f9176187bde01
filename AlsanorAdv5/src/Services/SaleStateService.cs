/*
 * Tracks the one sale the player currently has, its timing and reminders, and which sales were
 * already used up. A sale is active before EndTime, then gets a 24 hour last chance, and after
 * that it is over. The extension methods at the bottom decide the phase for a given time, and the
 * service reads that time from Scheduler. Init must receive the stored SalesState before any other
 * call.
 */
using System;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class SalesStateService
    {
        [Inject]
        public IScheduler Scheduler { private get; set; }

        [Inject]
        public SalesConfigService SalesConfigService { private get; set; }

        [Inject]
        public PaymentStateService PaymentStateService { private get; set; }

        private SalesState salesState;

        public SalesStateService()
        {
        }

        public void Init(SalesState state)
        {
            salesState = state;
        }

        public void AddActiveSale(SaleConfig config)
        {
            if (config == null)
            {
                return;
            }

            // A new sale is refused while one can still be redeemed, and a sale id that was
            // already expired once is never offered again.
            if (IsSaleActive())
            {
                return;
            }

            if (salesState.PreviousSales.Contains(config.Id))
            {
                return;
            }

            // Expiring the old sale first records its id in PreviousSales before it is replaced.
            ExpireActiveSale();
            CreateSaleStateFromConfig(config);
        }

        public void SetSaleShown()
        {
            if (salesState.ActiveSale == null)
            {
                return;
            }

            bool isLastChance = salesState.ActiveSale.IsLastChance(Scheduler.UtcNow);
            bool isActive = salesState.ActiveSale.IsActive(Scheduler.UtcNow);
            // Showing the sale during last chance ends it, and showing it while active pushes the
            // next reminder 24 hours out; a sale that is already over is left unchanged.
            if (isLastChance)
            {
                ExpireActiveSale();
            }
            else if (isActive)
            {
                RemindUserLater();
            }
        }

        private void RemindUserLater()
        {
            salesState.ActiveSale.NextReminderTime = Scheduler.UtcNow.AddHours(24);
        }

        /// <summary>
        /// Check if sale can be redeemed.
        /// </summary>
        /// <returns></returns>
        public virtual bool IsSaleActive()
        {
            if (salesState.ActiveSale == null)
            {
                return false;
            }

            bool saleNotRedeemed = PaymentStateService.ContainsSale(salesState.ActiveSale.Id) == false;
            bool active = salesState.ActiveSale.IsActiveOrLastChance(Scheduler.UtcNow);
            bool hasSaleConfig = SalesConfigService.HasSaleConfig(salesState.ActiveSale.Id);
            bool productAvailable = SalesConfigService.HasActiveStoreProduct(salesState.ActiveSale.ProductId);

            // All four conditions must hold: not yet bought, active or in last chance, still
            // configured, and its product attached to the store.
            if (saleNotRedeemed == false || active == false || hasSaleConfig == false)
            {
                return false;
            }

            return productAvailable;
        }

        public void ExpireActiveSale()
        {
            if (salesState.ActiveSale != null) ExpireSale(salesState.ActiveSale);
        }

        /// <summary>
        /// returns time left until sale expires.
        /// </summary>
        public TimeSpan GetTimeLeft()
        {
            // The last chance window reports zero, so a countdown ends at EndTime even though the
            // sale stays redeemable for another day.
            if (!IsSaleActive() || salesState.ActiveSale.IsLastChance(Scheduler.UtcNow)) return TimeSpan.Zero;
            return salesState.ActiveSale.GetTimeLeft(Scheduler.UtcNow);
        }

        public bool IsLastChance()
        {
            return salesState.ActiveSale != null && salesState.ActiveSale.IsLastChance(Scheduler.UtcNow);
        }

        public string GetSaleId()
        {
            return salesState.ActiveSale?.Id;
        }

        public string GetProductId()
        {
            return salesState.ActiveSale?.ProductId;
        }

        public bool IsFirstTimeShowing()
        {
            // MinValue is set at creation and replaced by the first reminder, so it marks a sale
            // that was never shown.
            return salesState.ActiveSale != null && salesState.ActiveSale.NextReminderTime == DateTime.MinValue;
        }

        public bool ShouldShowReminder()
        {
            return IsSaleActive() && salesState.ActiveSale.IsActiveAndPassedReminder(Scheduler.UtcNow);
        }

        private void CreateSaleStateFromConfig(SaleConfig saleConfig)
        {
            // Duration is in seconds: a config with Duration 86400 ends one day after creation.
            salesState.ActiveSale = new SaleState
            {
                Id = saleConfig.Id,
                ProductId = saleConfig.ProductId,
                EndTime = Scheduler.UtcNow.AddSeconds(saleConfig.Duration),
                NextReminderTime = DateTime.MinValue
            };
        }

        private void ExpireSale(SaleState sale)
        {
            if (sale != null)
            {
                var saleId = sale.Id;

                if (!string.IsNullOrEmpty(saleId))
                {
                    if (!salesState.PreviousSales.Contains(saleId))
                        salesState.PreviousSales.Add(saleId);
                }

                // Moving EndTime 25 hours back puts the sale past both phases. With now at 12:00,
                // EndTime becomes 11:00 the day before, and last chance would need now before
                // 11:00 today, which fails.
                sale.EndTime = Scheduler.UtcNow.AddHours(-25);
            }
        }
    }

    public static class SaleStateExtensions
    {
        public static TimeSpan GetTimeLeft(this SaleState sale, DateTime now)
        {
            return sale.EndTime - now;
        }

        public static bool IsActive(this SaleState sale, DateTime now)
        {
            return now < sale.EndTime;
        }

        public static bool IsActiveAndPassedReminder(this SaleState sale, DateTime now)
        {
            return IsActive(sale, now) && now > sale.NextReminderTime;
        }

        public static bool IsLastChance(this SaleState sale, DateTime now)
        {
            // Example: with EndTime 12:00, at 13:00 the sale is no longer active, and 13:00 is
            // before 12:00 the next day, so it is last chance.
            return !IsActive(sale, now) && now < sale.EndTime.AddHours(24f);
        }

        public static bool IsActiveOrLastChance(this SaleState sale, DateTime now)
        {
            return IsActive(sale, now) || IsLastChance(sale, now);
        }
    }
}
