/*
 * Finishes an item's upgrade when the item is not at max level, is not selected and is ready by
 * the scheduler's current UTC time. It centres the island view on the item first and then records
 * a building step.
 */
namespace Alsanor.Adv5.Island {
public class FinishUpgrade : IIsoItemSelection {
public FinishUpgrade() {
}
[Inject]
public Alsanor.Adv5.Core.InjectionService InjectionService { private get; set; }
[Inject]
public IsoItemInteractionService IsoItemInteractionService { private get; set; }
[Inject]
public Alsanor.Adv5.Core.IScheduler Scheduler { private get; set; }
[Inject]
public IslandMovementController IslandMovementController { private get; set; }
public bool DoesRespond(Alsanor.Adv5.Services.IsoItemState isoItem) {
return isoItem != null && !Alsanor.Adv5.Services.IsoItemStateExtensions.HasReachedMaxLevel(isoItem, 0) && !this.IsoItemInteractionService.IsSelected(isoItem) && Alsanor.Adv5.Services.IsoItemStateExtensions.IsUpgradeReadyToBeFinished(isoItem, Scheduler.UtcNow);
}
/// <summary>
/// The view centres on the item, the upgrade is accepted, and only then is the building step
/// tracked.
/// </summary>
public void Respond(Alsanor.Adv5.Services.IsoItemState isoItem) {
this.IslandMovementController.CenterAt(isoItem, -1f, default(UnityEngine.Rect));
InjectionService.Inject<AcceptUpgradeIsoItemCommand>(new AcceptUpgradeIsoItemCommand(isoItem)).Execute();
TrackBuildingStep(isoItem);
}
private void TrackBuildingStep(Alsanor.Adv5.Services.IsoItemState isoItem) {
InjectionService.Inject<TrackBuildingStepCommand>(new TrackBuildingStepCommand(isoItem, 0, false)).Execute();
}
}
}
