using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Starts the upgrade of an item to its next level: the cost and the duration are those of
    /// the item's current level in its config. The cost is paid and the timer set in one save; an
    /// upgrade without duration finishes at once. Nothing happens when the item is at its top
    /// level, is already being upgraded, or the player can't pay (Started stays false).
    /// </summary>
    public class StartUpgradeIsoItemCommand : ICommand
    {
        private readonly IsoItemState isoItem;

        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public CurrencyStateService CurrencyStateService { private get; set; }
        [Inject] public FlowerStateService FlowerStateService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
        [Inject] public SeasonalStateService SeasonalStateService { private get; set; }

        public StartUpgradeIsoItemCommand(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
        }

        public bool Started { get; private set; }

        public void Execute()
        {
            if (isoItem.IsUpgradeInProgress || isoItem.HasReachedMaxLevel())
            {
                return;
            }

            var cost = isoItem.CurrentLevelConfig().Upgrade.Cost;
            if (!CurrencyStateService.CanBuy(cost))
            {
                return;
            }

            GameStateService.Save(() =>
            {
                CurrencyStateService.RemoveCurrency(cost);
                if (isoItem.IsInstantUpgrade())
                {
                    var flowersBefore = isoItem.GetFlowers();
                    isoItem.FinishUpgrade(Scheduler.UtcNow);
                    SeasonalStateService.TryCollectCurrency(isoItem.Id);
                    FlowerStateService.AddFlowers(isoItem.GetFlowers() - flowersBefore);
                }
                else
                {
                    isoItem.StartUpgradeTimer(Scheduler.UtcNow.AddSeconds(isoItem.GetUpgradeDuration()));
                }
            });
            Started = true;

            var construction = SceneLoader.GetLoadedController<IslandConstructionController>();
            if (construction != null && isoItem.IsUpgradeInProgress)
            {
                construction.AddConstruction(isoItem);
            }
            var viewController = IsoItemViewControllerService.GetViewController(isoItem);
            if (viewController != null)
            {
                viewController.UpdateSprite();
            }
        }
    }
}
