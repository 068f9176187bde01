/*
 * Hides the storage hold indicator through the view controller that the island UI controller
 * exposes.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;

namespace Alsanor.Adv5.Island
{
    public class HideIslandHoldIndicatorCommand : ICommand
    {
        [Inject]
        public IslandUIController IslandUIController { private get; set; }

        public void Execute()
        {
            IslandUIController.StorageHoldIndicatorViewController.Hide();
        }
    }
}
