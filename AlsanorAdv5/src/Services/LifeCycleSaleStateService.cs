/*
 * Tracks one time-limited package sale held in a single LifeCycleSaleState. Init and
 * TryToActivateSale point CurrentSale at that state. They also copy each offer's package id,
 * discount and ribbon flag onto its offer config. Whether the sale is running is judged by
 * comparing Scheduler.UtcNow with EndTime. PurchaseOffer and ExpireActiveSale can end a sale early
 * by moving EndTime to now. Both also add the package to PreviousPackages, which stops that
 * package from being activated again.
 */
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using NLog;

namespace Alsanor.Adv5.Services
{
    public class LifeCycleSaleStateService
    {
        private LifeCycleSaleState state;
        private readonly Log Log = Log.Logger<LifeCycleSaleStateService>();
        [Inject]
        public IScheduler Scheduler { private get; set; }
        [Inject]
        public LifeCycleOffersConfigService LifeCycleOffersConfigService { private get; set; }
        public OptionalResult<LifeCycleSaleState> CurrentSale { get; private set; }

        public void Init(LifeCycleSaleState saleState)
        {
            this.state = saleState;
            PrefillConfigs();
            CurrentSale = OptionalResult.Create(state);
        }

        public bool IsSaleActive()
        {
            return CurrentSale.HasValue && CurrentSale.Value.IsSaleRunning(Scheduler);
        }

        public bool IsSaleExpired()
        {
            return !IsSaleActive();
        }

        /// <summary>
        /// Does nothing while a sale is running, or when the package is already in
        /// PreviousPackages. Activating does not add the package to that list. So a package whose
        /// sale simply times out, with no purchase and no ExpireActiveSale, can be activated again.
        /// </summary>
        public void TryToActivateSale(LifeCyclePackagesConfig.PackageConfig packageConfig, string segment)
        {
            if (IsSaleActive())
            {
                return;
            }

            if (state.PreviousPackages.Contains(packageConfig.PackageId))
            {
                return;
            }

            int durationInSeconds = packageConfig.Duration;
            // The alert window is a tenth of the duration, truncated to whole seconds: 600 seconds
            // gives 60, and anything under 10 seconds gives 0.
            var saleSoonPercentage = 0.1f;

            state.PackageId = packageConfig.PackageId;
            state.Segment = segment;
            state.SaleAlertInSeconds = (int) (durationInSeconds * saleSoonPercentage);
            state.EndTime = Scheduler.UtcNow.AddSeconds(durationInSeconds);
            state.PackageConfig = packageConfig;
            state.PurchaseCount = new int[3];
            PrefillConfigs();
            CurrentSale = OptionalResult.Create(state);

            Log.Info("adding sale {0}", packageConfig.PackageId);
        }

        /// <summary>
        /// Counts the purchase only when packageId matches the current sale, but marks packageId as
        /// seen in every case. Once every offer reaches its max purchases, EndTime becomes now.
        /// IsSaleRunning uses a strict less-than, so the sale stops running at once.
        /// </summary>
        public void PurchaseOffer(string packageId, string offerId)
        {
            var currentSale = CurrentSale;

            if (currentSale.HasValue && currentSale.Value.PackageId == packageId)
            {
                LifeCycleSaleState sale = currentSale.Value;
                sale.PurchaseOffer(offerId);

                if (sale.IsCurrentSaleSoldOut())
                    state.EndTime = Scheduler.UtcNow; //end sale
            }

            TryToMarkPackageAsSeen(packageId);
        }

        public void ExpireActiveSale()
        {
            if (CurrentSale.HasValue)
            {
                TryToMarkPackageAsSeen(CurrentSale.Value.PackageId);
                CurrentSale.Value.EndTime = Scheduler.UtcNow;
            }
        }

        void PrefillConfigs()
        {
            var config = state.PackageConfig;

            for(int offer = 0; offer < config.Offers.Length; ++offer)
            {
                string offerId = config.Offers[offer];
                // Offers past the end of Discounts get 0, and offers past the end of Ribbons get
                // no ribbon. With three offers and Discounts [20, 10], the third offer gets
                // discount 0.
                int discount = offer >= config.Discounts.Length ? 0 : config.Discounts[offer];
                bool hasRibbon = offer < config.Ribbons.Length && config.Ribbons[offer];
                LifeCycleOffersConfig offerConfig = LifeCycleOffersConfigService.GetConfig(offerId);
                offerConfig.PackageId = state.PackageId;
                offerConfig.Discount = discount;
                offerConfig.HasRibbon = hasRibbon;
            }
        }

        void TryToMarkPackageAsSeen(string packageId)
        {
            if (!string.IsNullOrEmpty(packageId) && !state.PreviousPackages.Contains(packageId))
            {
                state.PreviousPackages.Add(packageId);
            }
        }
    }
}
