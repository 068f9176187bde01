/*
 * Drives the drag preview while an iso item is pulled out of the storage list. Init supplies a
 * reusable UI copy, the list's bounds and the root canvas. Display picks the sprites, hides the
 * real world view, derives the UI-to-world scale and offsets, and places the copy. While dragging,
 * Update checks whether the pointer has left the list bounds and, on each crossing, tweens between
 * the UI copy and the world view, showing or hiding context menus. Hide kills the tween and makes
 * the world view visible again.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class StorageDraggingViewController
    {
        /// <summary>
        /// Length in seconds of each scale tween between UI size and world size.
        /// </summary>
        const float TransitionDuration = 0.1f;

        IsoItemDooberView      uiView;
        
        RectTransform          listBounds;
        Canvas                 rootCanvas;
        IsoItemState           isoItem;
        IsoItemViewController  worldViewController;

        DG.Tweening.Sequence   transformItemSequence;
        Vector2                draggingPosition;
        /// <summary>
        /// Offset from the pointer to the UI copy's local position, added in UpdateUiViewPosition.
        /// </summary>
        Vector2                uiViewOffset;
        /// <summary>
        /// The same offset in screen units for the world view, returned by
        /// GetIsoItemViewScreenOffset.
        /// </summary>
        Vector2                isoItemViewScreenOffset;
        /// <summary>
        /// Scale the UI copy's item image needs to match the world view's on-screen size.
        /// </summary>
        float                  uiToWorldScale;
        /// <summary>
        /// Which view is currently shown. Update switches only when the pointer's side differs from
        /// it.
        /// </summary>
        bool                   isWorldViewActive;

        [Inject] public IslandIsometryController   IslandIsometryController { private get; set; }
        [Inject] public UICameraService            UiCameraService          { private get; set; }
        [Inject] public IsoItemSpriteRegistry      IsoItemSpriteRegistry    { private get; set; }
        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
        [Inject] public IslandConstructionController IslandConstructionController { private get; set; }
        [Inject] public IslandContextMenuController IslandContextMenuController { private get; set; }

        /// <summary>
        /// Tells InitOffsets whether the incoming offset is relative to the UI slot image or is
        /// already a screen offset of the world view.
        /// </summary>
        public enum OffsetType
        {
            UiSlotImageOffset,
            IsoItemViewScreenOffset
        }

        public bool IsPointerInWorldSpace { get; private set; }

        public void Init(IsoItemDooberView uiView, RectTransform listBounds, Canvas rootCanvas)
        {
            this.uiView     = uiView;
            this.listBounds = listBounds;
            this.rootCanvas = rootCanvas;
            uiView.gameObject.SetActive(false);
        }

        /// <summary>
        /// The order matters. InitViews fetches worldViewController, which InitUiToWorldScale
        /// reads, and InitOffsets uses the resulting scale.
        /// </summary>
        public void Display(IsoItemState isoItem, Vector2 pointerPosition, Vector2 offset, OffsetType offsetType)
        {
            this.isoItem = isoItem;
            InitViews();
            InitUiToWorldScale();
            InitOffsets(offset, offsetType);
            // With transitions off, a drag that starts outside the list snaps straight to the
            // world view.
            Update(pointerPosition, false);
            // A drag that starts inside the list causes no switch in Update, because both flags
            // are false, so the context menus are hidden here instead.
            if (!IsPointerInWorldSpace)
            {
                IslandContextMenuController.HideAll();
            }
        }

        public Vector2 GetIsoItemViewScreenOffset()
        {
            return isoItemViewScreenOffset;
        }

        public void Update(Vector2 pointerPosition, bool enableTransitions = true)
        {
            // The pointer counts as in world space whenever it lies outside the list rectangle as
            // seen by the UI camera.
            IsPointerInWorldSpace = !RectTransformUtility.RectangleContainsScreenPoint(listBounds, pointerPosition, UiCameraService.UICamera);
            if (IsPointerInWorldSpace != isWorldViewActive)
            {
                SetWorldViewActive(IsPointerInWorldSpace, enableTransitions);
            }

            draggingPosition = ScreenToUiPosition(pointerPosition);
            UpdateUiViewPosition();
        }

        public void Hide()
        {
            // The world view becomes visible again even if the drag ends mid-tween. The reference
            // is then dropped, so a second Hide leaves the view alone.
            transformItemSequence.SafeKill();
            uiView.gameObject.SetActive(false);
            if (worldViewController != null)
            {
                worldViewController.SetVisible(true);
                worldViewController = null;
            }
        }

        void InitViews()
        {
            isWorldViewActive = false;

            uiView.gameObject.SetActive(true);
            uiView.transform.localScale = Vector3.one;
            
            worldViewController = IsoItemViewControllerService.GetViewController(isoItem);
            
            // A non-building item with an upgrade in progress shows the construction sprite for
            // its size instead of its own sprite.
            if (isoItem.Config.Category != IsoItemCategory.Building && isoItem.IsUpgradeInProgress)
            {
                uiView.Item.sprite = IslandConstructionController.GetConstructionSprite(isoItem.Config.Size);
            }
            else
            {
                uiView.Item.sprite = IsoItemSpriteRegistry.GetSprite(isoItem);
            }
            uiView.Item.ApplyPivot();

            // Only the first animation frame is shown, scaled by the item sprite's scale and
            // centred on the copy. Without frames the animation image is hidden.
            var frames = IsoItemSpriteRegistry.GetAnimationFrames(isoItem);
            if (!frames.IsNullOrEmpty())
            {
                uiView.Animation.gameObject.SetActive(true);

                uiView.Animation.sprite = frames.First();
                uiView.Animation.SetNativeSize();
                uiView.Animation.ApplyPivot();
                uiView.Animation.transform.localScale = Vector2.one * uiView.Item.GetSpriteScale();
                uiView.Animation.transform.localPosition = Vector2.zero;
            }
            else
            {
                uiView.Animation.gameObject.SetActive(false);
            }

            // The real view stays hidden while dragging until ToggleItemView or Hide shows it
            // again.
            worldViewController.SetVisible(false);
        }

        void InitUiToWorldScale()
        {
            // The relative sprite scale is multiplied by canvas units per world unit, which is the
            // canvas height divided by the orthographic view height (2 × orthographicSize).
            // Example: a 1080-high canvas, orthographic size 10 and relative scale 1 give 1080 /
            // 20 = 54.
            uiToWorldScale =  uiView.Item.GetRelativeScale(worldViewController.View.Item) * ((RectTransform)rootCanvas.transform).rect.height / (IslandIsometryController.SceneRoot.IsoCamera.orthographicSize * 2);
        }
        
        void InitOffsets(Vector2 offset, OffsetType offsetType)
        {
            // Combined with uiToWorldScale, this factor converts between UI-copy offsets and
            // screen offsets. The two cases apply it in opposite directions, so each offset is
            // derived from the other.
            float displayScreenWorldRatio = rootCanvas.scaleFactor / rootCanvas.worldCamera.rect.height;
            switch (offsetType)
            {
                //The offset to the original UI slot Item sprite
                case OffsetType.UiSlotImageOffset:
                //Add the offset of the center of the item to the pivot
                uiViewOffset = -offset + uiView.Item.GetCenterToPivot();
                // This just replicates old behaviour
                Vector2 constantOffset = Grid.GetScreenDistance(Vector2.one*0.5f, new Vector2(0, -30), IslandIsometryController.SceneRoot.IsoCamera);
                isoItemViewScreenOffset = uiViewOffset * (uiToWorldScale * displayScreenWorldRatio) + constantOffset;
                break;

                //The offset to the actual Iso-Item view on the screen
                case OffsetType.IsoItemViewScreenOffset:
                // This is the inverse of the slot-image case, without the constant offset.
                isoItemViewScreenOffset = offset;
                uiViewOffset = isoItemViewScreenOffset / (uiToWorldScale * displayScreenWorldRatio);
                break;
            }
        }

        /// <summary>
        /// Context menus are shown on every switch to world view and hidden on every switch back.
        /// When animate is false, the new sequence is passed to SafeKill(true) right after it is
        /// created.
        /// </summary>
        void SetWorldViewActive(bool status, bool animate)
        {
            isWorldViewActive = status;
            if (isWorldViewActive)
            {
                TweenToWorldView();
                IslandContextMenuController.Display();
            }
            else
            {
                TweenToUiView();
                IslandContextMenuController.HideAll();
            }

            if (!animate)
            {
                transformItemSequence.SafeKill(true);
            }
        }

        void TweenToWorldView()
        {
            transformItemSequence.SafeKill();
            // The swap to the world view sits in OnComplete, so it runs only after the item image
            // has scaled up to world size.
            transformItemSequence = DG.Tweening.DOTween.Sequence()
                                  .Append(uiView.Item.transform.DOScale(uiToWorldScale, TransitionDuration).OnUpdate(UpdateUiViewPosition))
                                  .OnComplete(() => ToggleItemView(true));
        }

        void TweenToUiView()
        {
            // The reverse order applies here: the world view is swapped out at once, then the item
            // image scales back to 1.
            ToggleItemView(false);
            transformItemSequence.SafeKill();
            transformItemSequence = DG.Tweening.DOTween.Sequence()
                                  .Append(uiView.Item.transform.DOScale(1, TransitionDuration).OnUpdate(UpdateUiViewPosition));
        }

        void ToggleItemView(bool isWorldView)
        {
            UpdateUiViewPosition();
            // After this call exactly one of the UI copy and the world view is visible.
            uiView.gameObject.SetActive(!isWorldView);
            worldViewController.SetVisible(isWorldView);
        }

        /// <summary>
        /// Called from Update, from ToggleItemView and on every step of either scale tween.
        /// </summary>
        void UpdateUiViewPosition()
        {
            uiView.transform.localPosition = draggingPosition + uiView.transform.localScale.x * uiViewOffset;
        }
         
        /// <summary>
        /// Converts a screen point into the local space of the copy's parent rectangle using the UI
        /// camera.
        /// </summary>
        Vector2 ScreenToUiPosition(Vector2 position)
        {
            Vector2 localPosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform) uiView.transform.parent, position, UiCameraService.UICamera, out localPosition);
            return localPosition;
        }
    }
}
