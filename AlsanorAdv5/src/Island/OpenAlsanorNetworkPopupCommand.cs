/*
 * Opens the network popup with the config the service already holds, and records a usage event
 * only if the popup actually showed. When the service holds no config, nothing happens, because
 * this command never loads it.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.AlsanorNetwork;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island {
    public class OpenAlsanorNetworkPopupCommand : ICommand {
        [Inject]
        public AlsanorNetworkConfigService AlsanorNetworkConfigService { private get; set; }

        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        /// <summary>
        /// Sent as the user_action tracking value so callers can be told apart.
        /// </summary>
        private readonly string source;

        public OpenAlsanorNetworkPopupCommand(string source) {
            this.source = source;
        }

        public void Execute() {
            OptionalResult<AlsanorNetworkConfig> configResult = AlsanorNetworkConfigService.Config;
            if (configResult.HasValue) {
                AlsanorNetworkConfig config = AlsanorNetworkConfigService.Config.Value;
                // The popup controller is initialised with the config before showing; the
                // continuation receives whether the popup was shown.
                PopupLoader.Load<AlsanorNetworkPopupRoot, AlsanorNetworkPopupController>(true, controller => controller.Init(config))
                    .ContinueWith(didShowPopup => {
                        if (didShowPopup) {
                            Track();
                        }
                    }).StartAndCatch();
            }
        }

        private void Track() {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.SafeAdd("user_action", source);
            parameters.SafeAdd("stype", "pp_plane");
            parameters.SafeAdd("feature", "pp_plane_xlink");
            TrackingService.Track("ui_usage", parameters);
        }
    }
}
