/*
 * Stops the selection chain while an item is being placed from the island or from storage: it
 * claims the tap in either placement mode and then does nothing.
 */
namespace Alsanor.Adv5.Island {
public class AbortWhilePlacing : IIsoItemSelection {
public AbortWhilePlacing() {
}
[Inject]
public IsoItemInteractionService IsoItemInteractionService { private get; set; }
public bool DoesRespond(Alsanor.Adv5.Services.IsoItemState isoItem) {
IsoItemInteractionMode interactionMode = this.IsoItemInteractionService.GetMode();
return interactionMode == IsoItemInteractionMode.PlacementMode || interactionMode == IsoItemInteractionMode.StoragePlacementMode;
}
public void Respond(Alsanor.Adv5.Services.IsoItemState isoItem) {
}
}
}
