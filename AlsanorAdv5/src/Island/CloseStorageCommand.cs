/*
 * Closes the storage only when it is active and its controller is not animating; otherwise the
 * call does nothing.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class CloseStorageCommand : ICommand
    {
        [Inject]
        public StorageController StorageController { private get; set; }

        [Inject]
        public StorageInteractionService StorageInteractionService { private get; set; }

        public void Execute()
        {
            // A close request that arrives during an animation is dropped, not queued.
            if (StorageInteractionService.IsStorageActive() && !StorageController.IsAnimating)
            {
                StorageController.Close();
            }
        }
    }
}
