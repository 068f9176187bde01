/*
 * Sends a storage tracking event when an item is put into storage. It takes an item config rather
 * than a placed item state, and it mirrors the place-from-storage event with stype added.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class TrackStoreIsoItemCommand : ICommand
    {
        private readonly IsoItemConfig isoItem;
        private readonly string gestureType;
        private readonly string source;

        public TrackStoreIsoItemCommand(IsoItemConfig isoItem, string gestureType, string source)
        {
            this.isoItem = isoItem;
            this.gestureType = gestureType;
            this.source = source; 
        }
        
        [Inject]
        public ITrackingService TrackingService { private get; set; }
        [Inject]
        public StorageStateService StorageStateService { private get; set; }

        public void Execute()
        {
            TrackPlacement();
        }


        private void TrackPlacement()
        {
            var payload = new Dictionary<string, object>();
            payload.SafeAdd("item_id", isoItem.Id);
            payload.SafeAdd("gesture_type", gestureType);
            // The delta is positive here and comes from the flowers the config grants on
            // construction, whereas the placement event negates the item's current flowers.
            payload.SafeAdd("flowers_delta", isoItem.GetFlowersAddedOnConstruction());
            // The storage count is read at Execute time, so it may or may not include this item,
            // depending on when the command runs.
            payload.SafeAdd("stored_flowers", StorageStateService.GetVisibleStorageFlowerCount());
            payload.SafeAdd("source", source);
            payload.SafeAdd("stype", "added");
            TrackingService.Track("storage", payload);
        }

    }
}
