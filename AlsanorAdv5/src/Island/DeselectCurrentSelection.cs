using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island {
    /// <summary>
    /// Taps that end the current selection: the selection itself, empty ground or a static item.
    /// The selection's mode ends as confirmed (a moved item stays where it fits, as
    /// ChangeCurrentSelectionCommand keeps it).
    /// </summary>
    public class DeselectCurrentSelection : IIsoItemSelection {
        [Inject]
        public Core.InjectionService InjectionService { get; set; }

        [Inject]
        public IsoItemInteractionService IsoItemInteractionService { get; set; }

        public bool DoesRespond(IsoItemState isoItem) {
            if (!IsoItemInteractionService.HasSelection()) { return false; }
            return isoItem == null || IsoItemInteractionService.IsSelected(isoItem) || isoItem.Config.Category.IsStaticItem();
        }

        public void Respond(IsoItemState isoItem) {
            InjectionService.Inject(new ConfirmIsoItemInteractionCommand()).Execute();
        }
    }
}
