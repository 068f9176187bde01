/*
 * Holds the single selected item and its interaction mode, which the selection handlers query.
 */
namespace Alsanor.Adv5.Island {
public class IsoItemInteractionService {
private Alsanor.Adv5.Services.IsoItemState selected;
private IsoItemInteractionMode interactionMode;	
public IsoItemInteractionService() {
}
public void Select(Alsanor.Adv5.Services.IsoItemState isoItem, IsoItemInteractionMode mode = IsoItemInteractionMode.SelectionMode) {
selected = isoItem;
SetMode(mode);
}
public void Deselect() {
selected = null;
interactionMode = IsoItemInteractionMode.None;
}
public Alsanor.Adv5.Services.IsoItemState GetSelected() {
return selected;
}
public bool HasSelection() {
return !(selected == null);
}
public bool IsSelected(Alsanor.Adv5.Services.IsoItemState isoItem) {
// Compares by reference, so an equal but distinct state object does not count as selected.
return HasSelection() && (object)selected == (object)isoItem;
}
/// <summary>
/// Ignored when nothing is selected, so Select(null, mode) keeps the old mode; a mode of None
/// becomes SelectionMode.
/// </summary>
public void SetMode(IsoItemInteractionMode mode) {
if (selected != null) {
interactionMode = mode != IsoItemInteractionMode.None ? mode : IsoItemInteractionMode.SelectionMode;
}
}
public IsoItemInteractionMode GetMode() {
return interactionMode;
}
}
}
