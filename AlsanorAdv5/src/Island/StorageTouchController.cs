/*
 * Routes each storage-mode tap to a chain of three selection handlers, passing the item under the
 * tap or null.
 */
using Alsanor.Adv5.Services;
using UnityEngine.EventSystems;

namespace Alsanor.Adv5.Island {
    /// <summary>
    /// Handles taps when in storage mode.
    /// </summary>
    public class StorageTouchController : IPointerClickHandler {
        [Inject]
        public Core.InjectionService InjectionService { get; set; }

        [Inject]
        public IslandSelectionProvider IslandSelectionProvider { get; set; }

        [Inject]
        public StorageInteractionService StorageInteractionService { get; set; }
        
        /// <summary>
        /// While false, taps are ignored entirely.
        /// </summary>
        public bool Enabled = true;

        IsoItemSelectionChain responsibilityChain;

        /// <summary>
        /// Must run before the first click. The handlers are added as deselect, change selection,
        /// then select touched, and their DoesRespond tests overlap, since any non-null item passes
        /// the last one.
        /// </summary>
        public void Init() {
            responsibilityChain = InjectionService.Inject(new IsoItemSelectionChain());
            responsibilityChain.Add(InjectionService.Inject(new DeselectCurrentSelectionInStorageMode()));
            responsibilityChain.Add(InjectionService.Inject(new ChangeCurrentSelectionInStorageMode()));
            responsibilityChain.Add(InjectionService.Inject(new SelectTouchedInStorageMode()));
        }

        public void OnPointerClick(PointerEventData eventData) {
            if (Enabled) {
                // Null when nothing lies under the tap, which the deselect handler treats as a tap
                // on empty space.
                var isoItem = IslandSelectionProvider.GetIsoItemAtScreenPoint(eventData.position);
                responsibilityChain.Execute(isoItem);
            }
        }
    }
}
