using Alsanor.Adv5.Services;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alsanor.Adv5.Island {
    /// <summary>
    /// Handles taps and drags on the island while the storage is closed (the storage's twins are
    /// StorageTouchController and StorageMovementController). A drag that starts on the selected
    /// item moves it, in movement mode unless it is being placed; any other drag pans the island.
    /// </summary>
    public class IslandTouchController : IPointerClickHandler {
        [Inject]
        public Core.InjectionService InjectionService { get; set; }

        [Inject]
        public IslandSelectionProvider IslandSelectionProvider { get; set; }

        [Inject]
        public IsoItemInteractionService IsoItemInteractionService { get; set; }

        [Inject]
        public IslandMovementController IslandMovementController { get; set; }

        [Inject]
        public Core.SceneLoader SceneLoader { get; set; }

        private MoveIsoItemController moveIsoItemController;

        /// <summary>
        /// Handler order matters, the first that responds acts: taps are swallowed while placing,
        /// then what a tapped item has ready (a bird phase, an upgrade, coins) is taken, then
        /// deselect, change selection, select.
        /// </summary>
        IsoItemSelectionChain responsibilityChain;

        public void Init(Camera camera) {
            moveIsoItemController = InjectionService.Inject(new MoveIsoItemController(camera));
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

        public void OnBeginDrag(PointerEventData eventData) {
            var selected = IsoItemInteractionService.GetSelected();
            var mode = IsoItemInteractionService.GetMode();
            var movable = selected != null && selected.Config.Behaviour.CanBeMoved
                          && (mode == IsoItemInteractionMode.SelectionMode || mode == IsoItemInteractionMode.MovementMode || mode == IsoItemInteractionMode.PlacementMode);
            if (!movable || !IslandSelectionProvider.IsPointOnIsoItem(selected, eventData.pressPosition)) {
                IslandMovementController.BeginDrag(eventData);
                return;
            }
            if (mode == IsoItemInteractionMode.SelectionMode) {
                IsoItemInteractionService.SetMode(IsoItemInteractionMode.MovementMode);
                var contextMenu = SceneLoader.GetLoadedController<IslandContextMenuController>();
                if (contextMenu != null) {
                    contextMenu.Display();
                }
            }
            moveIsoItemController.BeginDrag(eventData.pressPosition);
        }

        public void OnDrag(PointerEventData eventData) {
            if (moveIsoItemController.IsMoving()) {
                moveIsoItemController.Drag(eventData.position);
            } else {
                IslandMovementController.Drag(eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData) {
            if (moveIsoItemController.IsMoving()) {
                moveIsoItemController.EndDrag(eventData.position);
            } else {
                IslandMovementController.EndDrag(eventData);
            }
        }
    }
}
