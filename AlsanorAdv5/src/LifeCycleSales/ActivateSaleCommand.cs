using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.LifeCycleSales
{
    /// <summary>
    /// Run on each arrival on the island, once its UI is loaded: a sale that is over (or whose
    /// config the operator removed) is expired, so its id is never offered again; the holiday sale
    /// that the config offers the player now (by stars and dates) is started unless one is still
    /// active, else the life-cycle package that the player's progress meets, for the player's
    /// segment; then the button of the active sale is shown.
    /// </summary>
    public class ActivateSaleCommand : ICommand
    {
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public HolidaySalesConfigService HolidaySalesConfigService { private get; set; }
        [Inject] public HolidaySalesStateService HolidaySalesStateService { private get; set; }
        [Inject] public LifeCyclePackagesConfigService LifeCyclePackagesConfigService { private get; set; }
        [Inject] public LifeCycleSaleStateService LifeCycleSaleStateService { private get; set; }
        [Inject] public SegmentationConfigService SegmentationConfigService { private get; set; }
        [Inject] public SceneStateService SceneStateService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }

        public void Execute()
        {
            GameStateService.Save(() =>
            {
                if (HolidaySalesStateService.IsSaleExpired())
                {
                    HolidaySalesStateService.ExpireActiveSale();
                }

                var sale = HolidaySalesConfigService.GetCurrentSaleByRequirements(SceneStateService.TotalStars,
                    Scheduler.UtcNow, HolidaySalesStateService.PreviousSales());
                HolidaySalesStateService.TryToActivateSale(sale.ValueOrDefault);

                if (LifeCycleSaleStateService.IsSaleExpired())
                {
                    LifeCycleSaleStateService.ExpireActiveSale();
                }

                if (!HolidaySalesStateService.IsSaleActive())
                {
                    var segment = SegmentationConfigService.CurrentMatrixSpenderSegment();
                    var progress = InjectionService.Inject(new GetCurrentRequirementProgressCommand()).Execute();
                    var package = LifeCyclePackagesConfigService.GetCurrentPackageByRequirement(progress, segment,
                        LifeCycleSaleStateService.CurrentSale.Value.PreviousPackages);
                    if (package.HasValue)
                    {
                        LifeCycleSaleStateService.TryToActivateSale(package.Value, segment);
                    }
                }
            });

            InjectionService.Inject(new ActivateSaleButtonCommand()).Execute();
        }
    }
}
