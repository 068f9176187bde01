/*
 * Sends a ui_usage tracking event recording that the storage feature was closed; Execute just
 * delegates to a private helper that builds the two-field payload.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class TrackCloseStorageCommand : ICommand
    {
        [Inject]
        public ITrackingService TrackingService { private get; set; }

        public void Execute()
        {
            TrackCloseStorage();
        }

        private void TrackCloseStorage()
        {
            var data = new Dictionary<string, object>();
            data.SafeAdd("user_action", "close");
            data.SafeAdd("feature", "storage");
            TrackingService.Track("ui_usage", data);
        }
    }
}
