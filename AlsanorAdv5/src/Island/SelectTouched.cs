using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island {
    /// <summary>
    /// Last handler in the island's chain, reached with nothing selected: a static item opens
    /// what it stands for; a region that no land touches and a landmark still locked float their
    /// hint instead (as ChangeCurrentSelection does); any other item is selected.
    /// </summary>
    public class SelectTouched : IIsoItemSelection {
        [Inject]
        public Core.InjectionService InjectionService { private get; set; }

        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        [Inject]
        public GridMap GridMap { private get; set; }

        public bool DoesRespond(IsoItemState isoItem) {
            return isoItem != null;
        }

        public void Respond(IsoItemState isoItem) {
            if (isoItem.Config.Category.IsStaticItem()) {
                InjectionService.Inject(new SelectStaticIsoItemCommand(isoItem)).Execute();
            } else if (isoItem.Config.Category == IsoItemCategory.Region && GridMap.IsRegionSurrounded(isoItem)) {
                InjectionService.Inject(new ShowUnselectableCommand(isoItem)).Execute();
                InjectionService.Inject(new ExecuteTooltipActionCommand(isoItem)).Execute();
            } else if (isoItem.Config.Category == IsoItemCategory.Landmark && !SceneStateService.IsIsoItemUnlocked(isoItem.Config)) {
                InjectionService.Inject(new ExecuteTooltipActionCommand(isoItem)).Execute();
            } else {
                InjectionService.Inject(new SelectionCommand(isoItem)).Execute();
            }
        }
    }
}
