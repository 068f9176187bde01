/*
 * Handles a storage-mode tap on an item other than the current selection: it confirms the current
 * interaction, then selects the tapped item if it can be moved.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island {
    public class ChangeCurrentSelectionInStorageMode : IIsoItemSelection {
        [Inject]
        public Core.InjectionService InjectionService { get; set; }

        [Inject]
        public IsoItemInteractionService IsoItemInteractionService { get; set; }

        public bool DoesRespond(IsoItemState isoItem) {
            return IsoItemInteractionService.HasSelection() && IsoItemInteractionService.IsSelected(isoItem) == false;
        }

        public void Respond(IsoItemState isoItem) {
            ChangeSelection(isoItem);
        }

        void ChangeSelection(IsoItemState isoItem) {
            InjectionService.Inject(new ConfirmIsoItemInteractionCommand()).Execute();
            // A tap on an item that cannot be moved still confirms the current interaction but
            // selects nothing new.
            if (isoItem.Config.Behaviour.CanBeMoved) {
                InjectionService.Inject(new SelectionCommand(isoItem)).Execute();
            }
        }
    }
}
