/*
 * Confirms the item being placed. This happens only in placement mode, and only when the grid map
 * accepts the item's temporary position. If the seasonal inbox bucket holds this item it is placed
 * from storage. Otherwise it is bought when the currency suffices. Otherwise the out-of-currency
 * popup opens with the cancel callback. Both placement paths hide the island UI canvas and run a
 * placement command. They then either re-enter placement for another copy next to the new one, or
 * show the canvas again. Coin purchases of items from the active season also progress the seasonal
 * shop challenge inside a saved state change.
 */
using System;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.OutOfCurrency;
using Alsanor.Adv5.Services;
using NLog;

namespace Alsanor.Adv5.Island
{
    /// <summary> Exits <see cref="IsoItemInteractionMode.PlacementMode"/> and updates <see cref="IsoItemState"/>s stored data with the new position. </summary>
    public class ConfirmPlacementModeCommand : ICommand
    {
        /// <summary>
        /// Only handed to the out-of-currency popup; neither placement path calls it.
        /// </summary>
        private readonly Action onCancelAction;

        private readonly Log Log = NLog.Log.Logger<ConfirmPlacementModeCommand>();

        public ConfirmPlacementModeCommand(Action onCancelAction)
        {
            this.onCancelAction = onCancelAction;
        }

        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public CurrencyStateService CurrencyStateService { private get; set; }
        [Inject] public IsoItemInteractionService IsoItemInteractionService { private get; set; }
        [Inject] public StorageStateService StorageStateService { private get; set; }
        [Inject] public GridMap GridMap { private get; set; }
        [Inject] public ChallengesStateService ChallengesStateService { private get; set; }
        [Inject] public SeasonalStateService SeasonalStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public IslandUIController IslandUIController { private get; set; }

        public void Execute()
        {
            if (IsoItemInteractionService.GetMode() != IsoItemInteractionMode.PlacementMode)
            {
                return;
            }

            var isoItem = IsoItemInteractionService.GetSelected();
            
            if (!GridMap.CanPlace(isoItem.TempPosition, isoItem.Config.Size, isoItem))
            {
                return;
            }

            // Stored seasonal inbox copies take priority, so an item in that bucket is placed
            // without spending currency even when it could also be bought.
            if (StorageStateService.GetStoredIsoItemAmount(isoItem.Id, StorageStateService.BucketType.InboxSeasonal) > 0)
            {
                PlaceFromStorage(isoItem);
            }
            else if (CurrencyStateService.CanBuy(isoItem.Config.Cost))
            {
                PlaceFromShop(isoItem);
            }
            else
            {
                var missingCurrency = CurrencyStateService.GetMissingCurrency(isoItem.Config.Cost);

                InjectionService.Inject(new OpenOutOfCurrencyPopupCommand(missingCurrency, null, OutOfCurrencyFunnelSource.ConfirmPlacement, HudGroupType.Undefined, onCancelAction)).Execute();
            }
        }

        private void PlaceFromStorage(IsoItemState isoItem)
        {
            //We need to keep a reference to the previously placed iso item not to replace this reference onto the created item (if any iso item was placed at this point)
            var previouslyPlaced = IsoItemStateService.CurrentIsoItems.Last();
            
            IslandUIController.HideCanvas();
            InjectionService.Inject(new PlaceIsoItemFromStorageSeasonalInboxCommand(isoItem)).Execute();

            // The stored amount is read again after the placement command has run, so chaining
            // stops once the inbox bucket no longer holds this item.
            if (StorageStateService.GetStoredIsoItemAmount(isoItem.Id, StorageStateService.BucketType.InboxSeasonal) > 0 && CanPlaceAnother(isoItem))
            {
                PlaceAnother(isoItem, previouslyPlaced);
            }
            else
            {
                IslandUIController.ShowCanvas();
            }
        }

        private void PlaceFromShop(IsoItemState isoItem)
        {
            // Only coin-priced items from the current active season count toward the task, and
            // they progress it by the item's cost amount.
            if (isoItem.Config.Cost.CurrencyType == CurrencyType.Coins && SeasonalStateService.IsFromCurrentActiveSeason(isoItem.Id))
            {
                GameStateService.Save(
                    () => ChallengesStateService.ProgressTask(ChallengesTaskType.BuySeasonalShopItems,
                        isoItem.Config.Cost.Amount));
            }

            //We need to keep a reference to the previously placed iso item not to replace this reference onto the created item
            var previouslyPlaced = IsoItemStateService.CurrentIsoItems.Last();
            
            IslandUIController.HideCanvas();
            InjectionService.Inject(new PlaceIsoItemCommand(isoItem)).Execute();
            
            if (CanPlaceAnother(isoItem))
            {
                PlaceAnother(isoItem, previouslyPlaced);
            }
            else
            {
                IslandUIController.ShowCanvas();
            }
        }

        private bool CanPlaceAnother(IsoItemState isoItem)
        {
            var canBeBoughtAgain = isoItem.Config.Behaviour.CanBeBoughtAgain;
            // Requires both that the config allows buying the item again and that the island holds
            // at least one current item.
            return IsoItemStateService.CurrentIsoItems.Any() && canBeBoughtAgain;
        }

        /// <summary> Choose the best orientation for the buildings to be placed. </summary>
        private void PlaceAnother(IsoItemState isoItem, IsoItemState previouslyPlaced)
        {
            // The offset runs from the item that was last in the list before this placement to the
            // spot just confirmed. For example, a temp position of (5,3) minus an origin of (4,3)
            // gives (1,0), which is then clamped before GetConnectedPosition looks one step along
            // it from the temp position.
            var direction = isoItem.TempPosition - previouslyPlaced.Origin;

            direction = direction.ClampPlacementDirection();

            var newOrigin = GridMap.GetConnectedPosition(null, isoItem.TempPosition, direction, 1);

            Log.Debug($"prev: {previouslyPlaced.Id}");
            Log.Debug($"origin: {previouslyPlaced.Origin.X}:{previouslyPlaced.Origin.Y}");
            Log.Debug($"direction: {direction.X}:{direction.Y}");

            // Re-enters placement with the same config at the new origin, so each further confirm
            // runs this flow again for the next copy.
            InjectionService.Inject(new EnterPlacementIsoItemCommand(isoItem.Config, newOrigin)).Execute();
        }
    }
}
