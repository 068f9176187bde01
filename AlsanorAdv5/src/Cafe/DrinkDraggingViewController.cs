/*
 * Drives the floating copy of a drink while it is dragged. Init must run first to store the view
 * and the root canvas. Display copies the slot's sprite, fixes the grab offset and shows the view.
 * UpdatePosition follows the pointer on each move, and Hide clears the sprite and deactivates the
 * view.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe {
    public class DrinkDraggingViewController
    {
        private DrinkDraggingView draggingView;
        private RectTransform listBounds;
        private Canvas rootCanvas;
        
        private DrinkSlotController drinkSlotController;
        public DrinkSlotController DrinkSlotController => drinkSlotController;
        
        private Vector2 draggingPosition;
        private Vector2 uiViewOffset;

        public void Init(DrinkDraggingView draggingView, Canvas rootCanvas) {
            this.draggingView = draggingView;
            this.draggingView.gameObject.SetActive(false);
            this.rootCanvas = rootCanvas;
            this.draggingView.gameObject.SetActive(false);
        }

        public void Display(DrinkSlotController drinkSlotController, Vector2 pointerPosition, Vector2 offset) {
            this.drinkSlotController = drinkSlotController;

            // The grab offset is negated and shifted by the image's center-to-pivot vector, so the
            // image stays where it was grabbed instead of jumping to the pointer.
            uiViewOffset = -offset + draggingView.Image.GetCenterToPivot();

            draggingView.Image.preserveAspect = true;
            draggingView.Image.sprite = drinkSlotController.DrinkImage.sprite;
            draggingView.gameObject.SetActive(true);
            
            UpdatePosition(pointerPosition);
        }
        public void Hide()
        {
            draggingView.Image.sprite = null;
            draggingView.gameObject.SetActive(false);
        }

        public void UpdatePosition(Vector2 eventDataPosition) {
            draggingPosition = ScreenToUiPosition(eventDataPosition);
            // The offset is multiplied by the view's x scale, so a scaled view keeps the same grab
            // point; for example, scale 0.5 with offset (40, 20) adds (20, 10).
            draggingView.transform.localPosition = draggingPosition + draggingView.transform.localScale.x * uiViewOffset;
        }

        public void SnapToTarget() {
            // Tweens the view's world position to the root canvas position over one second.
            draggingView.transform.DOMove(rootCanvas.transform.position, 1f);
        }

        private Vector2 ScreenToUiPosition(Vector2 position) {
            Vector2 localPosition;
            // Converts into the local space of the view's parent, because localPosition is set
            // relative to that parent; the canvas's worldCamera is the camera used for the
            // conversion.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(draggingView.transform.parent as RectTransform, position, rootCanvas.worldCamera, out localPosition);
            return localPosition;
        }
    }
}
