/*
 * Once injected, highlights the play button through FunnelIslandUIController.HighlightPlayButton.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial {
    public class HighlightPlayButtonCommand : ICommand {

        [Inject] public FunnelIslandUIController FunnelIslandUIController { private get; set; }

        public void Execute() {
            FunnelIslandUIController.HighlightPlayButton();
        }
    }
}
