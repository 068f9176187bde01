/*
 * Makes the currently selected iso item visible: Execute asks the interaction service for the
 * selection, then fetches that item's view controller.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class SetSelectedIsoItemVisibleCommand : ICommand
    {
        [Inject]
        public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
        [Inject]
        public IsoItemInteractionService IsoItemInteractionService { private get; set; }

        public void Execute()
        {
            var selected = IsoItemInteractionService.GetSelected();
            // With nothing selected the command does nothing.
            if (selected == null)
            {
                return;
            }

            var viewController = IsoItemViewControllerService.GetViewController(selected);
            // Visibility goes through the controller's SetVisible rather than through the game
            // object directly.
            viewController.SetVisible(true);
        }
    }
}
