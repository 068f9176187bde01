/*
 * Moves an item from storage into storage placement mode. When the chosen bucket (inbox or
 * default) holds any items, it creates the item state inside a saved state change, builds its view
 * through the factory, and selects it in storage placement mode. The item starts at the requested
 * position if the grid map accepts it there. Otherwise the grid map searches for a position using
 * the storage controller's island viewport and the isometric camera.
 */
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary> Creates an <see cref="IsoItemState"/> from storage in game and enters <see cref="IsoItemInteractionMode.StoragePlacementMode"/>.  </summary>
    public class EnterStoragePlacementModeCommand : ICommand
    {
        private readonly string isoItemId;
        private readonly IntVector originPosition;
        private readonly bool isFromStorageInbox;
        
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public IsoItemViewFactory IsoItemViewFactory { private get; set; }
        [Inject] public IslandIsometryController IslandIsometryController { private get; set; }
        [Inject] public StorageController StorageController { private get; set; }
        [Inject] public StorageStateService StorageStateService { private get; set; }
        [Inject] public GridMap GridMap { private get; set; }

        public EnterStoragePlacementModeCommand(string isoItemId, bool isFromStorageInbox, IntVector originPosition)
        {
            this.isoItemId = isoItemId;
            this.originPosition = originPosition;
            this.isFromStorageInbox = isFromStorageInbox;
        }

        public void Execute()
        {
            var type = isFromStorageInbox
                ? StorageStateService.BucketType.Inbox
                : StorageStateService.BucketType.Default;
            
            // The check uses the total amount in the bucket, not the count stored for this
            // particular item id.
            if (StorageStateService.GetBucketAmount(type) <= 0)
            {
                return;
            }

            var isoItem = CreateIsoItem(this.StorageController.GetIslandViewportRect());

            IsoItemViewFactory.Create(isoItem);
            
            InjectionService.Inject(new SelectionCommand(isoItem, IsoItemInteractionMode.StoragePlacementMode, false)).Execute();
        }

        private IsoItemState CreateIsoItem(Rect viewPort)
        {
            IsoItemState isoItem = null;

            GameStateService.Save(() =>
            {
                isoItem = IsoItemStateHelper.CreateStorageIsoItem(isoItemId, IsoItemConfigService);
                // Origin and TempPosition receive the same position, so the item enters placement
                // with no pending offset from where its state says it is.
                isoItem.Origin = isoItem.TempPosition = !GridMap.CanPlace(originPosition, isoItem.Config.Size, null) ? GridMap.FindIsoItemPosition(isoItem.Config, originPosition, viewPort, IslandIsometryController.SceneRoot.IsoCamera) : originPosition;
            });
            
            // isoItem is only assigned inside the Save callback, so this line needs Save to have
            // run that callback before it returns.
            isoItem.IsFromStorageInbox = isFromStorageInbox;
            return isoItem;
        }
    }
}
