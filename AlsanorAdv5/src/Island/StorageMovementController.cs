/*
 * Drives pointer drags in storage mode: it either moves the selected item between the storage
 * panel and the island, or pans the island. Init must run first, because it builds the pan, move
 * and dragging-view controllers from the scene's interaction boundary and camera. A drag starts
 * from a storage slot or in world space, and Drag and EndDrag follow whichever mode the move
 * controller reports. Dropping over the panel cancels the move and passes the selection to the
 * drop callback.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island {
    public class StorageMovementController : IDisposable {
        [Inject]
        public Core.InjectionService InjectionService { private get; set; }

        [Inject]
        public IslandSelectionProvider IslandSelectionProvider { private get; set; }
        
        [Inject]
        public IsoItemInteractionService IsoItemInteractionService { private get; set; }
        
        [Inject]
        public UICameraService UiCameraService { private get; set; }
        
        [Inject]
        public StorageInteractionService StorageInteractionService { private get; set; }
        
        [Inject]
        public IslandIsometryController IslandIsometryController { private get; set; }

        private PanIslandController panIslandController;
        private MoveIsoItemController moveIsoItemController;
        private StorageDraggingViewController draggingViewController;
        private Action<IsoItemState> dropInStorageCallback;
        /// <summary>
        /// True only for a drag that picked up the selection on the island; only such drags raise
        /// PointerOnStorageChanged.
        /// </summary>
        private bool startedInWorldSpace;
        /// <summary>
        /// Last state reported through PointerOnStorageChanged; set to true when a world-space drag
        /// starts and after every cleanup.
        /// </summary>
        private bool isPointerInWorldSpace;

        public event Action<bool> PointerOnStorageChanged;

        /// <summary>
        /// The boundary's offset becomes the bounds centre, so panning stays inside it.
        /// </summary>
        public void Init(IsoItemDooberView storageDraggingView, RectTransform storagePanel, Canvas rootCanvas, Action<IsoItemState> dropInStorageCallback) {
            var bounds = new Bounds(IslandIsometryController.SceneRoot.InteractionBoundary.offset, IslandIsometryController.SceneRoot.InteractionBoundary.size);
            var edgeRadius = IslandIsometryController.SceneRoot.InteractionBoundary.edgeRadius;
            var camera = IslandIsometryController.SceneRoot.IsoCamera;
            panIslandController = InjectionService.Inject(new PanIslandController(bounds, edgeRadius, camera));
            moveIsoItemController = InjectionService.Inject(new MoveIsoItemController(camera));
            draggingViewController = InjectionService.Inject(new StorageDraggingViewController());
            draggingViewController.Init(storageDraggingView, storagePanel, rootCanvas);
            this.dropInStorageCallback = dropInStorageCallback;
        }

        /// <summary>
        /// The empty delegate makes a later drop invoke nothing instead of the owner's callback.
        /// </summary>
        public void Dispose() {
            panIslandController.SafeDispose();
            dropInStorageCallback = delegate { };
        }

        /// <summary>
        /// The press point in the slot image's local space keeps the dragged image under the
        /// finger. The move controller gets the view's resulting screen offset, so the item lines
        /// up on the island. No PointerOnStorageChanged events fire for this drag.
        /// </summary>
        public void BeginDragOnSlot(StorageSlotController slot, Vector2 pointerPressPosition, Vector2 pointerPosition) {
            var selectedIsoItem = IsoItemInteractionService.GetSelected();
            var uiOffset = CalculateUIOffset(pointerPressPosition, slot);
            var offsetType = StorageDraggingViewController.OffsetType.UiSlotImageOffset;
            draggingViewController.Display(selectedIsoItem, pointerPosition, uiOffset, offsetType);
            moveIsoItemController.SetScreenOffset(draggingViewController.GetIsoItemViewScreenOffset());
            moveIsoItemController.BeginDrag();
            StorageInteractionService.SetItemTakeout(StorageTakeoutType.Dragged);
        }

        /// <summary>
        /// The selection moves only if it can be moved and the press lies on it; any other press,
        /// including one with no selection, pans. Presetting isPointerInWorldSpace to true means an
        /// event fires only if the pointer already reads as over the panel.
        /// </summary>
        public void BeginDragInWorldSpace(PointerEventData eventData) {
            var selectedIsoItem = IsoItemInteractionService.GetSelected();
            var touchedSelection = selectedIsoItem != null && selectedIsoItem.Config.Behaviour.CanBeMoved
                                                               && IslandSelectionProvider.IsPointOnIsoItem(selectedIsoItem, eventData.pressPosition);
             
            var offsetType = StorageDraggingViewController.OffsetType.IsoItemViewScreenOffset;
            if (touchedSelection) {
                moveIsoItemController.BeginDrag(eventData.pressPosition);
                startedInWorldSpace = true;
                isPointerInWorldSpace = true;
                draggingViewController.Display(selectedIsoItem, eventData.position, moveIsoItemController.GetScreenOffset(), offsetType);
                SetPointerInWorldSpace(draggingViewController.IsPointerInWorldSpace);
            }
            else {
                panIslandController.BeginDrag();
            }
        }

        /// <summary>
        /// Panning uses only the frame's delta, not the absolute position.
        /// </summary>
        public void Drag(PointerEventData eventData) {
            if (moveIsoItemController.IsMoving()) {
                draggingViewController.Update(eventData.position, true);
                moveIsoItemController.Drag(eventData.position);

                if (startedInWorldSpace) {
                    SetPointerInWorldSpace(draggingViewController.IsPointerInWorldSpace);
                }
            }
            else {
                panIslandController.Drag(eventData.delta);
            }
        }

        /// <summary>
        /// Example: a drag released on the island places the item at the pointer, and one released
        /// over the panel cancels the move and hands the selection to the callback. Cleanup runs in
        /// every branch.
        /// </summary>
        public void EndDrag(PointerEventData eventData) {
            if (moveIsoItemController.IsMoving()) {
                if(draggingViewController.IsPointerInWorldSpace) {
                    moveIsoItemController.EndDrag(eventData.position);
                } else {
                    moveIsoItemController.CancelDrag();
                    if (IsoItemInteractionService.HasSelection()) {
                        dropInStorageCallback.SafeInvoke(IsoItemInteractionService.GetSelected());
                    }
                }
            }
            else {
                panIslandController.EndDrag();
            }
            CleanupDrag();
        }

        /// <summary>
        /// The move is cancelled only for a world-space drag whose pointer was last reported over
        /// the panel.
        /// </summary>
        public void CancelDrag() {
            if(startedInWorldSpace && !isPointerInWorldSpace) {
                moveIsoItemController.CancelDrag();
            }
            CleanupDrag();
        }

        /// <summary>
        /// Reporting true first lets a world-space drag that ended over the panel announce leaving
        /// it before the flags reset.
        /// </summary>
        void CleanupDrag() {
            if (startedInWorldSpace) {
                SetPointerInWorldSpace(true);
            }
            draggingViewController.Hide();
            startedInWorldSpace = false;
            isPointerInWorldSpace = true;
        }

        /// <summary>
        /// Fires only on a change and passes the inverse: going from island to panel calls this
        /// with false and raises the event with true.
        /// </summary>
        void SetPointerInWorldSpace(bool isPointerInWorldSpace) {
            if(this.isPointerInWorldSpace != isPointerInWorldSpace) {
                PointerOnStorageChanged.SafeInvoke(!isPointerInWorldSpace);
                this.isPointerInWorldSpace = isPointerInWorldSpace;
            }
        }

        /// <summary>
        /// Gives the press point relative to the image's pivot in its local space, computed through
        /// the UI camera.
        /// </summary>
        Vector2 CalculateUIOffset(Vector2 position, StorageSlotController slotController) {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(slotController.IsoItemImage.rectTransform, position,
                UiCameraService.UICamera, out var uiOffset);
            return uiOffset;
        }
    }
}
