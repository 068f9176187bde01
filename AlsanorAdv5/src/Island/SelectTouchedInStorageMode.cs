/*
 * Handles any storage-mode tap that lands on an item, whatever the current selection.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island {
    public class SelectTouchedInStorageMode : IIsoItemSelection {
        [Inject]
        public Core.InjectionService InjectionService { private get; set; }

        public bool DoesRespond(IsoItemState isoItem) {
            return isoItem != null;
        }

        public void Respond(IsoItemState isoItem) {
            // Movable items are selected and the item with id "storage" closes storage; any other
            // item is ignored.
            if (isoItem.Config.Behaviour.CanBeMoved) {
                InjectionService.Inject(new SelectionCommand(isoItem)).Execute();
            } else if(isoItem.Config.Id == "storage") {
                //only close the storage here to prevent opening and closing it right after eachother.
                InjectionService.Inject(new CloseStorageCommand()).Execute();
            }
        }
    }
}
