/*
 * Completes the current aviary phase when the tapped aviary's phase is finished and its upgrade is
 * still in progress.
 */
namespace Alsanor.Adv5.Island {
public class FinishAviaryPhase : IIsoItemSelection {
public FinishAviaryPhase() {
}
[Inject]
public Alsanor.Adv5.Services.AviaryStateService AviaryStateService { private get; set; }
[Inject]
public Alsanor.Adv5.Core.InjectionService InjectionService { private get; set; }
public bool DoesRespond(Alsanor.Adv5.Services.IsoItemState isoItem) {
return isoItem != null && Alsanor.Adv5.Services.IsoItemStateExtensions.IsAviary(isoItem) && AviaryStateService.CurrentPhaseIsFinished() && isoItem.IsUpgradeInProgress;
}
/// <summary>
/// Hatching moves on to releasing the bird, and incubation moves on to hatching. In any other phase
/// nothing runs, yet the chain has still stopped at this handler, so the tap is consumed.
/// </summary>
public void Respond(Alsanor.Adv5.Services.IsoItemState isoItem) {
if (AviaryStateService.GetBirdPhase() == Alsanor.Adv5.Aviary.BirdPhase.Hatching) {
InjectionService.Inject<Alsanor.Adv5.Aviary.FinishHatchingAndReleaseBirdCommand>(new Alsanor.Adv5.Aviary.FinishHatchingAndReleaseBirdCommand(isoItem)).Execute();
} else if (AviaryStateService.GetBirdPhase() == Alsanor.Adv5.Aviary.BirdPhase.Incubation) {
InjectionService.Inject<Alsanor.Adv5.Aviary.FinishIncubationAndStartHatchingCommand>(new Alsanor.Adv5.Aviary.FinishIncubationAndStartHatchingCommand(isoItem)).Execute();
}
}
}
}
