/*
 * Sends a storage tracking event when an item is placed on the island from storage. It uses the
 * same event name and keys as the store command, and stype removed tells the two directions apart.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class TrackPlaceFromStorageCommand : ICommand
    {

        private readonly IsoItemState isoItem;
        private readonly string method;
        private readonly string source;

        public TrackPlaceFromStorageCommand(IsoItemState isoItem, string method, string source)
        {
            this.isoItem = isoItem;
            this.method = method;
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
            payload.SafeAdd("item_id", isoItem.Config.Id);
            payload.SafeAdd("gesture_type", method);
            // The flower count is negated, so an item worth 5 flowers reports a delta of -5.
            payload.SafeAdd("flowers_delta", -isoItem.GetFlowers(true));
            // The storage count is read when Execute runs, so the value depends on whether the
            // storage state has already changed by then.
            payload.SafeAdd("stored_flowers", StorageStateService.GetVisibleStorageFlowerCount());
            payload.SafeAdd("source", source);        
            // Along with the negated delta, this marks the event as an item leaving storage.
            payload.SafeAdd("stype", "removed");
            TrackingService.Track("storage", payload);
        }        
    }
}
