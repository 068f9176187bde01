/*
 * Moves a drink from a selector slot by pointer drag. Init must be called first; it stores the
 * root, camera and drop callback and creates an injected dragging view. BeginDragOnSlot shows the
 * dragged view, Drag moves it with the pointer, and EndDrag either snaps it and reports the slot's
 * state through the callback or hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Cafe
{
    public class DrinkSelectorMovementController
    {
        Camera cafeCamera;
        System.Action<DrinkSlotState> dropInListCallbackAction;
        DrinkSelectorRoot drinkSelectorRoot;
        DrinkDraggingViewController drinkDraggingViewController;

        [Inject]
        public InjectionService InjectionService { private get; set; }

        public void Init(DrinkSelectorRoot drinkSelectorRoot, Camera cafeCamera, System.Action<DrinkSlotState> dropInListCallbackAction)
        {
            this.drinkSelectorRoot = drinkSelectorRoot;
            this.cafeCamera = cafeCamera;
            this.dropInListCallbackAction = dropInListCallbackAction;

            this.drinkDraggingViewController = InjectionService.Inject(new DrinkDraggingViewController());
            this.drinkDraggingViewController.Init(drinkSelectorRoot.DrinkDraggingView, drinkSelectorRoot.Canvas);
        }

        public void BeginDragOnSlot(DrinkSlotController selectedDrinkSlot, Vector2 pointerPressPosition, Vector2 pointerPosition)
        {
            // The offset is the press point in the drink image's local space, so the dragged view
            // keeps the spot where it was grabbed under the pointer.
            Vector2 uiOffset = CalculateUIOffset(pointerPressPosition, selectedDrinkSlot);
            this.drinkDraggingViewController.Display(selectedDrinkSlot, pointerPosition, uiOffset);
        }

        public void Drag(PointerEventData eventData)
        {
            this.drinkDraggingViewController.UpdatePosition(eventData.position);
        }

        public void EndDrag(PointerEventData eventData)
        {
            // The test uses the cafe camera to map the release point into the drop area's
            // rectangle.
            var inDropArea = RectTransformUtility.RectangleContainsScreenPoint(drinkSelectorRoot.DropArea.transform as RectTransform, eventData.position, cafeCamera);

            if (inDropArea)
            {
                this.drinkDraggingViewController.SnapToTarget();
                // The view is snapped but not hidden here; the callback receives the state of the
                // slot being dragged.
                dropInListCallbackAction.SafeInvoke(this.drinkDraggingViewController.DrinkSlotController.DrinkSlotState);
            }
            else
            {
                CancelDrag();
            }
        }

        public void CancelDrag()
        {
            CleanupDrag();
        }

        void CleanupDrag()
        {
            this.drinkDraggingViewController.Hide();
        }

        /// <summary>
        /// The bool returned by ScreenPointToLocalPointInRectangle is ignored, so a point that
        /// cannot be mapped still yields whatever localPoint was set to.
        /// </summary>
        Vector2 CalculateUIOffset(Vector2 position, DrinkSlotController slotController)
        {
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(slotController.DrinkImage.rectTransform, position, cafeCamera, out localPoint);
            return localPoint;
        }
    }
}
