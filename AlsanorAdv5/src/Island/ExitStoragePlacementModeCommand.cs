/*
 * Ends storage placement mode for the selected iso item, either placing it on the grid or sending
 * it back to storage. If the exit is confirmed and the grid accepts the item at its temporary
 * position, it places the item from the storage inbox bucket or from the default bucket. Otherwise
 * it deselects the item, removes its view, opens storage if it is closed, and returns the item to
 * its slot. After a placement, if copies remain and placing again was requested, it re-enters
 * placement mode at a grid cell connected to the one just used. It does nothing outside
 * StoragePlacementMode.
 */
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class ExitStoragePlacementModeCommand : ICommand
    {
        /// <summary>
        /// False means the player cancelled, so the item goes back to storage without any grid
        /// check.
        /// </summary>
        private readonly bool confirmed;
        private readonly bool shouldPlaceAgain;
        /// <summary>
        /// Chooses between a plain slot refresh and the fly-in animation when the item returns to
        /// storage.
        /// </summary>
        private readonly bool skipAnimation;
        [Inject] public InjectionService    InjectionService       { private get; set; }
        [Inject] public IsoItemInteractionService    IsoItemInteractionService    { private get; set; }
        [Inject] public GridMap GridMap                     { private get; set; }
        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
        [Inject] public IsoItemStateService IsoItemStateService           { private get; set; }
        [Inject] public HudViewControllerService HudViewControllerService      { private get; set; }
        [Inject] public StorageStateService StorageStateService          { private get; set; }
        [Inject] public StorageInteractionService StorageInteractionService     { private get; set; }
        [Inject] public StorageController StorageController              { private get; set; }

        public ExitStoragePlacementModeCommand(bool confirmed, bool shouldPlaceAgain, bool skipAnimation)
        {
            this.confirmed = confirmed;
            this.shouldPlaceAgain = shouldPlaceAgain;
            this.skipAnimation = skipAnimation;
        }

        /// <summary>
        /// Leaves skipAnimation false, so a cancel made through this constructor plays the fly-in
        /// animation.
        /// </summary>
        public ExitStoragePlacementModeCommand(bool confirmed, bool shouldPlaceAgain)
        {
            this.confirmed = confirmed;
            this.shouldPlaceAgain = shouldPlaceAgain;
        }

        public void Execute()
        {
            if (IsoItemInteractionService.GetMode() != IsoItemInteractionMode.StoragePlacementMode)
                return;

            IsoItemState isoItem = IsoItemInteractionService.GetSelected();

            // Because of the &&, an unconfirmed exit never calls CanPlace and always takes the
            // return-to-storage branch.
            bool canBePlaced
                = confirmed && GridMap.CanPlace(isoItem.TempPosition, isoItem.Config.Size, isoItem);

            if (canBePlaced)
            {
                // The inbox is used only when it has stock and the item is flagged as coming from
                // it. A flagged item with an empty inbox falls through to the default bucket.
                if (StorageStateService.GetStoredIsoItemAmount(isoItem.Id,
                        StorageStateService.BucketType.Inbox) > 0
                    && isoItem.IsFromStorageInbox)
                {
                    PlaceFromStorageInbox(isoItem);
                }
                else
                {
                    if (StorageStateService.GetStoredIsoItemAmount(isoItem.Id,
                            StorageStateService.BucketType.Default) > 0)
                    {
                        PlaceFromStorage(isoItem);
                    }
                }
            }
            else
            {
                // The world position is read before deselection and view removal, so the fly-in
                // starts where the item was on screen.
                Vector3 startingPosition = IsoItemViewControllerService.GetViewController(isoItem).View.Item.transform.position;
                InjectionService.Inject(new DeselectionCommand()).Execute();
                IsoItemViewControllerService.Remove(isoItem);
                // Storage is opened when it is closed, so the returned item has a visible slot to
                // fly into.
                if(!StorageInteractionService.IsStorageActive())
                    InjectionService.Inject(new OpenStorageCommand("cancel")).Execute().StartAndCatch();
                if(skipAnimation)
                    StorageController.RefreshSlotData(isoItem);
                else
                    StorageController.ShowFlyInAnimation(isoItem, startingPosition);
            }
        }
        
        private void PlaceFromStorage(IsoItemState isoItem)
        {
            // Read before the place command runs, so this is the item placed before the current
            // one. It is the reference point for the direction used by PlaceAnother.
            IsoItemState lastPlacedIsoItem = IsoItemStateService.CurrentIsoItems.Last();
            InjectionService.Inject(new PlaceIsoItemFromStorageCommand(isoItem)).Execute();
            HudViewControllerService.GetController(ResourceType.Flower)
                .UpdateResource(true);

            // The remaining stock is checked after placing, so a bucket that held exactly one copy
            // ends the chain here.
            if (StorageStateService.GetStoredIsoItemAmount(isoItem.Id, StorageStateService.BucketType.Default) > 0
                && CanPlaceAnother())
            {
                PlaceAnother(isoItem, lastPlacedIsoItem);
            }

            if (StorageInteractionService.IsStorageActive())
                StorageController.RefreshSlotData(isoItem);
        }

        private void PlaceFromStorageInbox(IsoItemState isoItem)
        {
            IsoItemState lastPlacedIsoItem = IsoItemStateService.CurrentIsoItems.Last();
            // The second argument is true exactly when the storage panel is not open.
            InjectionService.Inject(new PlaceIsoItemFromStorageInboxCommand(isoItem, !StorageInteractionService.IsStorageActive())).Execute();

            if (StorageStateService.GetStoredIsoItemAmount(isoItem.Id, StorageStateService.BucketType.Inbox) > 0
                && CanPlaceAnother())
            {
                PlaceAnother(isoItem, lastPlacedIsoItem);
            }

            if (StorageInteractionService.IsStorageActive())
                StorageController.RefreshSlotData(isoItem);
            
            // The flag is cleared only after PlaceAnother, so a chained placement still passes
            // true to EnterStoragePlacementModeCommand and keeps drawing from the inbox.
            isoItem.IsFromStorageInbox = false;
        }

        private bool CanPlaceAnother()
        {
            // Requires the caller's request plus at least one item on the island to take a
            // direction from.
            return shouldPlaceAgain && IsoItemStateService.CurrentIsoItems.Any();
        }
        
        private void PlaceAnother(IsoItemState isoItem, IsoItemState previouslyPlaced)
        {
            // The raw offset from the previous item's origin, for example (5,3) - (2,3) = (3,0),
            // is then reduced by ClampPlacementDirection before the grid uses it.
            IntVector relativeMovementDirection = isoItem.TempPosition - previouslyPlaced.Origin;
            relativeMovementDirection = relativeMovementDirection.ClampPlacementDirection();
            IntVector connectedPosition = GridMap.GetConnectedPosition(null, 
                isoItem.TempPosition, relativeMovementDirection, isoItem.Config.Size);
            // The takeout type is set before re-entering placement mode.
            StorageInteractionService.SetItemTakeout(StorageTakeoutType.PlaceAnother);
            InjectionService.Inject(new EnterStoragePlacementModeCommand(isoItem.Id, isoItem.IsFromStorageInbox,
                connectedPosition))
                .Execute();
        }
    }
}
