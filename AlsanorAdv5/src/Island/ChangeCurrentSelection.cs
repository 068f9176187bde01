/*
 * Handles a tap on a different item while another item is already selected. A region the grid
 * reports as surrounded, or a landmark the scene state has not unlocked, drops the current
 * selection and shows a tooltip instead. Any other item becomes the new selection through a
 * command.
 */
namespace Alsanor.Adv5.Island {
public class ChangeCurrentSelection : IIsoItemSelection {
public ChangeCurrentSelection() {
}
[Inject]
public Alsanor.Adv5.Core.InjectionService InjectionService { private get; set; }
[Inject]
public IsoItemInteractionService IsoItemInteractionService { private get; set; }
[Inject]
public Alsanor.Adv5.Services.SceneStateService SceneStateService { private get; set; }
[Inject]
public GridMap GridMap { private get; set; }
/// <summary>
/// Needs a non-null item, an existing selection and an item other than the selected one, so a tap
/// on the selected item itself falls through to later handlers.
/// </summary>
public bool DoesRespond(Alsanor.Adv5.Services.IsoItemState isoItem) {
return isoItem != null && this.IsoItemInteractionService.HasSelection() && !this.IsoItemInteractionService.IsSelected(isoItem);
}
public void Respond(Alsanor.Adv5.Services.IsoItemState isoItem) {
bool isSurroundedRegion = isoItem.Config.Category == Alsanor.Adv5.Services.IsoItemCategory.Region && this.GridMap.IsRegionSurrounded(isoItem);
bool isLockedLandmark = isoItem.Config.Category == Alsanor.Adv5.Services.IsoItemCategory.Landmark && !SceneStateService.IsIsoItemUnlocked(isoItem.Config);
if (isSurroundedRegion) {
DisplayNotReachableTooltip(isoItem);
} else if (isLockedLandmark) {
DisplayLandmarkLockedTooltip(isoItem);
} else {
ChangeSelection(isoItem);
}
}
/// <summary>
/// Clears the selection first, then marks the item as unselectable before the tooltip runs.
/// </summary>
private void DisplayNotReachableTooltip(Alsanor.Adv5.Services.IsoItemState isoItem) {
InjectionService.Inject<DeselectionCommand>(new DeselectionCommand()).Execute();
InjectionService.Inject<ShowUnselectableCommand>(new ShowUnselectableCommand(isoItem)).Execute();
InjectionService.Inject<ExecuteTooltipActionCommand>(new ExecuteTooltipActionCommand(isoItem)).Execute();
}
/// <summary>
/// Same as the unreachable case, but without the unselectable marking.
/// </summary>
private void DisplayLandmarkLockedTooltip(Alsanor.Adv5.Services.IsoItemState isoItem) {
InjectionService.Inject<DeselectionCommand>(new DeselectionCommand()).Execute();
InjectionService.Inject<ExecuteTooltipActionCommand>(new ExecuteTooltipActionCommand(isoItem)).Execute();
}
private void ChangeSelection(Alsanor.Adv5.Services.IsoItemState isoItem) {
InjectionService.Inject<ChangeCurrentSelectionCommand>(new ChangeCurrentSelectionCommand(isoItem)).Execute();
}
}
}
