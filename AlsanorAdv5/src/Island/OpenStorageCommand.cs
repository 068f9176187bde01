/*
 * Opens the storage view as an asynchronous command that hands the display coroutine back to its
 * caller. Nothing happens while storage is already active or the controller is still animating, so
 * repeated taps do not start it again. Before the view is displayed, a selected item that cannot
 * be moved is deselected, and the opening is tracked with the source given at construction.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class OpenStorageCommand : ICommandAsync
    {
        private readonly string trackingSource;

        public OpenStorageCommand(string trackingSource)
        {
            this.trackingSource = trackingSource;
        }
        
        [Inject]
        public StorageController StorageController { private get; set; }
        [Inject]
        public StorageInteractionService StorageInteractionService { private get; set; }
        [Inject]
        public IsoItemInteractionService IsoItemInteractionService { private get; set; }
        [Inject]
        public InjectionService InjectionService { private get; set; }

        public IEnumerator Execute()
        {
            if (!StorageInteractionService.IsStorageActive() && !StorageController.IsAnimating)
            {
                DeselectNonMovableItems();
                Track();
                return StorageController.Display();
            }
            // Callers still get an enumerator to run, just an empty one.
            return Coroutines.Coroutines.Empty();
        }
        
        private void DeselectNonMovableItems()
        {
            var selectedIsoItem = IsoItemInteractionService.GetSelected();
            // A selected item whose behaviour allows moving stays selected.
            if (selectedIsoItem != null && !selectedIsoItem.Config.Behaviour.CanBeMoved)
            {
                InjectionService.Inject(new DeselectionCommand()).Execute();
            }
        }
        
        private void Track()
        {
            InjectionService.Inject(new TrackOpenStorageCommand(trackingSource)).Execute();
        }
    }
}
