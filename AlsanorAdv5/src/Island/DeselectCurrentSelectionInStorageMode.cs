/*
 * In storage mode, ends the current interaction when a tap lands on empty space, on the selected
 * item itself or on a static item.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island {
    public class DeselectCurrentSelectionInStorageMode : IIsoItemSelection {
        
        [Inject]
        public Core.InjectionService InjectionService { get; set; }
        
        [Inject]
        public IsoItemInteractionService IsoItemInteractionService { get; set; }

        /// <summary>
        /// With no selection this returns false at once. The null check in isStaticItem is needed
        /// because isoItem is null when the tap hit nothing.
        /// </summary>
        public bool DoesRespond(IsoItemState isoItem) {
            if (!IsoItemInteractionService.HasSelection()) { return false; }
            var touchedNothing = (isoItem == null);
            var touchedCurrentSelection = IsoItemInteractionService.IsSelected(isoItem);
            var isStaticItem = isoItem != null && isoItem.Config.Category.IsStaticItem();
            return touchedCurrentSelection || touchedNothing || isStaticItem;
        }

        public void Respond(IsoItemState isoItem) {
            Deselect();
        }

        void Deselect() {
            InjectionService.Inject(new ConfirmIsoItemInteractionCommand()).Execute();
        }
    }
}
