/*
 * Command that asks the funnel island UI controller to fade out its shop button when executed.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial {
    public class FadeOutShopButtonCommand : ICommand {

        [Inject]
        public FunnelIslandUIController FunnelIslandUIController { private get; set; }

        public void Execute() {
            FunnelIslandUIController.FadeOutShopButton();
        }
    }
}
