using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island {
    /// <summary>
    /// Last handler in the island's chain, reached with nothing selected: a static item opens
    /// what it stands for, any other item is selected.
    /// </summary>
    public class SelectTouched : IIsoItemSelection {
        [Inject]
        public Core.InjectionService InjectionService { private get; set; }

        public bool DoesRespond(IsoItemState isoItem) {
            return isoItem != null;
        }

        public void Respond(IsoItemState isoItem) {
            if (isoItem.Config.Category.IsStaticItem()) {
                InjectionService.Inject(new SelectStaticIsoItemCommand(isoItem)).Execute();
            } else {
                InjectionService.Inject(new SelectionCommand(isoItem)).Execute();
            }
        }
    }
}
