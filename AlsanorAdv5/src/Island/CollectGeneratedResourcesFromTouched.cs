/*
 * Collects generated coins and then clears the selection. It fires for an unselected building, or
 * for a landmark that is not the aviary and passes the max-level check, once the item has
 * generated enough by the scheduler's current UTC time.
 */
namespace Alsanor.Adv5.Island {
public class CollectGeneratedResourcesFromTouched : IIsoItemSelection {
public CollectGeneratedResourcesFromTouched() {
}
[Inject]
public Alsanor.Adv5.Core.InjectionService InjectionService { get; set; }
[Inject]
public IsoItemInteractionService IsoItemInteractionService { get; set; }
[Inject]
public Alsanor.Adv5.Core.IScheduler Scheduler { get; set; }
public bool DoesRespond(Alsanor.Adv5.Services.IsoItemState isoItem) {
return isoItem != null && !this.IsoItemInteractionService.IsSelected(isoItem) && CheckCategoryRequirements(isoItem) && Alsanor.Adv5.Services.IsoItemStateExtensions.HasGeneratedEnoughCoins(isoItem, Scheduler.UtcNow);
}
/// <summary>
/// Deselection follows collection and drops whatever other item was selected, since this handler
/// fires only for an unselected item.
/// </summary>
public void Respond(Alsanor.Adv5.Services.IsoItemState isoItem) {
InjectionService.Inject<CollectGeneratedResourceCommand>(new CollectGeneratedResourceCommand(isoItem)).Execute();
InjectionService.Inject<DeselectionCommand>(new DeselectionCommand()).Execute();
}
/// <summary>
/// Buildings always qualify, while landmarks need both conditions.
/// </summary>
private static bool CheckCategoryRequirements(Alsanor.Adv5.Services.IsoItemState isoItem) {
return isoItem.Config.Category == Alsanor.Adv5.Services.IsoItemCategory.Building || (isoItem.Config.Category == Alsanor.Adv5.Services.IsoItemCategory.Landmark && !Alsanor.Adv5.Services.IsoItemStateExtensions.IsAviary(isoItem) && Alsanor.Adv5.Services.IsoItemStateExtensions.HasReachedMaxLevel(isoItem, 0));
}
}
}
