/*
 * Places one new iso item. A single GameStateService.Save block pays the item's cost, commits its
 * temporary grid position as its origin, and registers and places it. The same block then either
 * finishes or starts its construction and credits only the flowers that step adds. After the save,
 * the item is deselected if it was selected, and the construction controller and the item's view
 * are updated when they are loaded. Neighbour connections are then refreshed, and the flower gain
 * floats above the item. The injected services must be set before Execute runs.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Confirms the placement of a new item: its price is paid, it takes its place on the grid
    /// (its TempPosition) and in the player's items, and its construction starts (an item that
    /// needs no construction is finished at once and gives its flowers; a seasonal collection
    /// item counts for the season), all in one save. Then the item is deselected.
    /// </summary>
    public class PlaceIsoItemCommand : ICommand
    {
        /// <summary>
        /// The new item's state; it is changed inside the save, and every later step reads it.
        /// </summary>
        private readonly IsoItemState isoItem;

        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public CurrencyStateService CurrencyStateService { private get; set; }
        [Inject] public FlowerStateService FlowerStateService { private get; set; }
        [Inject] public GridMap GridMap { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IsoItemInteractionService IsoItemInteractionService { private get; set; }
        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
        [Inject] public SelectionViewController SelectionViewController { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public SeasonalStateService SeasonalStateService { private get; set; }

        public PlaceIsoItemCommand(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
        }

        public void Execute()
        {
            // This is assigned inside the save lambda, so the floating number afterwards uses the
            // same baseline as the flower credit.
            var flowersBefore = 0;
            GameStateService.Save(() =>
            {
                CurrencyStateService.RemoveCurrency(isoItem.Config.Cost);
                // The origin is set before the item is added and placed, and the neighbour update
                // after the save passes this same origin.
                isoItem.Origin = isoItem.TempPosition;
                IsoItemStateService.Add(isoItem);
                GridMap.Place(isoItem);
                // This is read after placing and before the construction step, so the difference
                // at the end counts only flowers that step adds. For example, 0 before and 5 after
                // an instant finish credits 5, while a timed construction that leaves GetFlowers
                // unchanged credits 0.
                flowersBefore = isoItem.GetFlowers();
                // The expected seasonal currency is updated on every placement, but it is
                // collected here only when the item finishes at once.
                SeasonalStateService.TryUpdateExpectedCurrency(isoItem.Id);
                if (isoItem.IsInstantUpgrade())
                {
                    isoItem.FinishUpgrade(Scheduler.UtcNow);
                    SeasonalStateService.TryCollectCurrency(isoItem.Id);
                }
                else
                {
                    // The price paid in the shop includes the first construction.
                    isoItem.StartUpgradeTimer(Scheduler.UtcNow.AddSeconds(isoItem.GetUpgradeDuration()));
                }
                FlowerStateService.AddFlowers(isoItem.GetFlowers() - flowersBefore);
            });

            // Deselection runs after the save block, outside the saved changes.
            Deselect();

            var construction = SceneLoader.GetLoadedController<IslandConstructionController>();
            // Only an item still under construction is handed to the construction controller; an
            // instant item is already finished, and the controller may not be loaded.
            if (construction != null && isoItem.IsUpgradeInProgress)
            {
                construction.AddConstruction(isoItem);
            }

            var viewController = IsoItemViewControllerService.GetViewController(isoItem);
            if (viewController != null)
            {
                viewController.UpdateSprite();
            }

            // Child commands are passed through InjectionService before Execute so that their
            // injected services are set.
            InjectionService.Inject(new UpdateConnectedNeighboursCommand(isoItem, isoItem.Origin)).Execute();
            // The amount repeats the difference credited in the save; ShowFloatingNumberCommand
            // drops a zero amount, so a timed construction with no flower change shows no number.
            InjectionService.Inject(new ShowFloatingNumberCommand(new List<DooberResource>
            {
                new DooberResource { Type = ResourceType.Flower, Amount = isoItem.GetFlowers() - flowersBefore }
            }, isoItem)).Execute();
        }

        /// <summary>
        /// Returns early when this item is not the selected one, so placing it never clears another
        /// item's selection. Otherwise it clears the interaction service, the item's view, the
        /// selection view and any loaded context menu.
        /// </summary>
        private void Deselect()
        {
            if (!IsoItemInteractionService.IsSelected(isoItem))
            {
                return;
            }
            IsoItemInteractionService.Deselect();
            var viewController = IsoItemViewControllerService.GetViewController(isoItem);
            if (viewController != null)
            {
                viewController.Deselect(true);
            }
            SelectionViewController.Deselect();
            var contextMenu = SceneLoader.GetLoadedController<IslandContextMenuController>();
            if (contextMenu != null)
            {
                contextMenu.HideAll();
            }
        }
    }
}
