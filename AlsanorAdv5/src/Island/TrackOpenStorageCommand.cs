/*
 * Sends one ui_usage tracking event recording that the storage feature was opened, tagged with the
 * source string the command was built with. Only source varies between calls; user_action and
 * feature are fixed.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class TrackOpenStorageCommand : ICommand
    {

        private readonly string trackingSource;

        public TrackOpenStorageCommand(string trackingSource)
        {
            this.trackingSource = trackingSource;
        }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        public void Execute()
        {
            TrackOpenStorage();
        }

        private void TrackOpenStorage()
        {
            var store_item_opened_payload = new Dictionary<string, object>();
            // SafeAdd is used for every key, and the payload is sent under the ui_usage event name
            // rather than storage.
            store_item_opened_payload.SafeAdd("source", trackingSource);
            store_item_opened_payload.SafeAdd("user_action", "open");
            store_item_opened_payload.SafeAdd("feature", "storage");
            TrackingService.Track("ui_usage", store_item_opened_payload);
        }
    }
}
