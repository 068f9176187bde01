/*
 * Ends the tutorial customisation: reverts the funnel customisation through the island context
 * menu and makes the selection grid and arrows visible again.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.Tutorial {
    public class RevertTutorialCustomisationCommand : ICommand {

        [Inject] public IslandContextMenuController IslandContextMenuController { private get; set; }
        [Inject] public SelectionViewController SelectionViewController { private get; set; }

        public void Execute() {
            IslandContextMenuController.RevertFunnelCustomisation();
            SelectionViewController.SetGridAndArrowsVisible(true);
        }
    }
}
