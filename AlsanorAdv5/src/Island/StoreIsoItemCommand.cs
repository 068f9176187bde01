/*
 * Moves a placed iso item from the island into the default storage bucket. In one game-state save
 * it removes the item from player state, throwing if it was absent, then adds one to storage and
 * subtracts the item's flowers. Afterwards it deselects the item if selected, clears it from the
 * grid and the view controllers, and updates connected neighbours. It then refreshes and flashes
 * the flower HUD, shows the floating flower loss, tries to reselect, and tracks the action with
 * the gesture type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class StoreIsoItemCommand : ICommand
    {
        readonly IsoItemState isoItem;
        /// <summary>
        /// Passed unchanged to tracking, for example "tap" from StoreAndAnimateIsoItemCommand.
        /// </summary>
        readonly string gestureType;
        
        [Inject] public IGameStateService GameStateService { private get; set; }

        [Inject]
        public IsoItemStateService IsoItemStateService { private get; set; }

        [Inject]
        public StorageStateService StorageStateService { private get; set; }

        [Inject]
        public GridMap GridMap { private get; set; }

        [Inject]
        public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

        [Inject]
        public HudViewControllerService HudViewControllerService { private get; set; }

        [Inject]
        public IsoItemInteractionService IsoItemInteractionService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public FlowerStateService FlowerStateService { private get; set; }

        public StoreIsoItemCommand(IsoItemState isoItem, string gestureType)
        {
            this.isoItem = isoItem;
            this.gestureType = gestureType;
        }

        public void Execute()
        {
            // Captured before the save callback adds this item to storage, and used later by
            // SelectAnother.
            var previousOrigin = StorageStateService.LastAddedIsoItemOrigin;

            GameStateService.Save(
                () =>
                {
                    var success = IsoItemStateService.Remove(isoItem);
                    if (!success)
                    {
                        // A missing item aborts with an exception before anything is added to
                        // storage or flowers are removed.
                        throw new Exception($"Trying to remove item '{isoItem.Id}' from player state but item doesn't exist.");
                    }
                    StorageStateService.Add(isoItem, 1, true, Alsanor.Adv5.Services.StorageStateService.BucketType.Default);
                    FlowerStateService.RemoveFlowers(isoItem.GetFlowers());
                }
            );

            // Deselection happens while the item is still in the grid and view controllers.
            if (IsoItemInteractionService.IsSelected(isoItem))
            {
                InjectionService.Inject(new DeselectionCommand()).Execute();
            }

            GridMap.Remove(isoItem);
            IsoItemViewControllerService.Remove(isoItem);
            // Neighbours are updated with the item's origin after the item has left the grid.
            InjectionService.Inject(new UpdateConnectedNeighboursCommand(isoItem, isoItem.Origin)).Execute();
            UpdateHUD();
            ShowFloatingNumber();
            SelectAnother(previousOrigin);
            Track();
        }

        void SelectAnother(IntVector previousOrigin)
        {
            // in situations in which a building has just been stored we can assume it has not moved and pick the last added isoitem
            var itemOriginPosition = previousOrigin == default(IntVector) ? isoItem.Origin : previousOrigin;
            
            // calculate the direction to its stored position (a minus b)
            var direction = isoItem.Origin - itemOriginPosition;
             
            // When no previous origin was recorded, itemOriginPosition equals isoItem.Origin, so
            // the direction starts as zero before clamping.
            direction = direction.ClampPlacementDirection();
            
            // pretend the building still occupies the original position and the grid still holds the lookup data for that position
            // find clamped connected position using the retrieved (clamped) direction
            var otherPosition = GridMap.GetConnectedPosition(isoItem.Id, isoItem.Origin, direction, isoItem.Config.Size);

            // use the GridMap to find if iso item exists in the determined position
            var other = GridMap.IsoItemAt(otherPosition);
            
            // select it if it is this building
            if (other != null && other.Id == isoItem.Id)
            {
                InjectionService.Inject(new SelectionCommand(other)).Execute();
            }
        }

        void ShowFloatingNumber()
        {
            // A one-entry list with the flowers the item would remove if sold, shown as a floating
            // number at the item.
            var floatingTexts = new List<DooberResource>
            {
                isoItem.GetFlowersRemovedIfSold()
            };
            InjectionService.Inject(new ShowFloatingNumberCommand(floatingTexts, isoItem)).Execute();
        }

        void UpdateHUD()
        {
            var flowerController = HudViewControllerService.GetController(ResourceType.Flower);
            flowerController.UpdateResource(true);
            // The flash strength grows with the item's flowers and reaches 1 at 200, and
            // Mathf.Lerp clamps, so 0 flowers give 0.05 and over 200 still give 1. Example: 100
            // flowers give 0.05 + 0.95 × 0.5 = 0.525.
            flowerController.FlashIcon(Mathf.Lerp(0.05f, 1f, isoItem.GetFlowers() / 200f));
        }

        void Track()
        {
            // Tracks the item config with the gesture type and a fixed "by_user" source.
            InjectionService.Inject(new TrackStoreIsoItemCommand(isoItem.Config, gestureType, "by_user")).Execute();
        }
    }
}
