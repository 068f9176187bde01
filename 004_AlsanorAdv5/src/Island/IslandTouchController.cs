using Alsanor.Adv5.Services;
using UnityEngine.EventSystems;

namespace Alsanor.Adv5.Island {
    /// <summary>
    /// Handles taps on the island while the storage is closed (the storage's twin is
    /// StorageTouchController).
    /// </summary>
    public class IslandTouchController : IPointerClickHandler {
        [Inject]
        public Core.InjectionService InjectionService { get; set; }

        [Inject]
        public IslandSelectionProvider IslandSelectionProvider { get; set; }

        /// <summary>
        /// Handler order matters, the first that responds acts: taps are swallowed while placing,
        /// then what a tapped item has ready (a bird phase, an upgrade, coins) is taken, then
        /// deselect, change selection, select.
        /// </summary>
        IsoItemSelectionChain responsibilityChain;

        public void Init() {
            responsibilityChain = InjectionService.Inject(new IsoItemSelectionChain());
            responsibilityChain.Add(InjectionService.Inject(new AbortWhilePlacing()));
            responsibilityChain.Add(InjectionService.Inject(new FinishAviaryPhase()));
            responsibilityChain.Add(InjectionService.Inject(new FinishUpgrade()));
            responsibilityChain.Add(InjectionService.Inject(new CollectGeneratedResourcesFromTouched()));
            responsibilityChain.Add(InjectionService.Inject(new DeselectCurrentSelection()));
            responsibilityChain.Add(InjectionService.Inject(new ChangeCurrentSelection()));
            responsibilityChain.Add(InjectionService.Inject(new SelectTouched()));
        }

        public void OnPointerClick(PointerEventData eventData) {
            responsibilityChain.Execute(IslandSelectionProvider.GetIsoItemAtScreenPoint(eventData.position));
        }
    }
}
