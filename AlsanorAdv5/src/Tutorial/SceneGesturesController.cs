/*
 * Shows tutorial gesture hints (tap, drag and pinch) on a canvas of their own, and keeps the tap
 * and drag hints pinned over points that any camera renders. Each tap or drag Show method
 * activates one hint, fades it in and starts a per-frame coroutine that reprojects its target into
 * canvas space. That coroutine is held in a single field, so a new tap or drag, HideAll or Dispose
 * stops the previous one. HideAll fades all three hints out and deactivates them when the fade
 * ends. Init sets the canvas sorting order and hides everything instantly.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using static Alsanor.Adv5.Core.CoroutinesExtension;
using static Alsanor.Adv5.Core.DOTweenExtensions;
using static Alsanor.Adv5.Core.DisposableExtension;
using static Alsanor.Adv5.Core.TransformExtensions;
using static Alsanor.Coroutines.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
    public class SceneGesturesController : SceneController<SceneGesturesController, SceneGesturesRoot>
    {
        [Inject]
        public UICameraService UiCameraService { private get; set; }

        /// <summary>
        /// True while any hint object is active, including the whole HideAll fade-out, because the
        /// objects are deactivated only when that fade completes.
        /// </summary>
        public bool IsActive => SceneRoot.Tap.gameObject.activeInHierarchy ||
                                SceneRoot.Drag.gameObject.activeInHierarchy ||
                                SceneRoot.Pinch.gameObject.activeInHierarchy;

        /// <summary>
        /// Trigger hashes for the pinch Animator are computed once, so SetTrigger doesn't hash the
        /// name on each call.
        /// </summary>
        private readonly int ZoomIn = Animator.StringToHash("zoom_in");
        private readonly int ZoomOut = Animator.StringToHash("zoom_out");

        private const float FadeDuration = 0.3f;
        /// <summary>
        /// Handle of the running follow coroutine for the tap or drag hint; at most one is held at
        /// a time.
        /// </summary>
        private Future<object> updateFuture;

        public IEnumerator Init(int sortingOrder)
        {
            SceneRoot.Canvas.sortingOrder = sortingOrder;
            // With animated false every fade has zero duration, so all hints start hidden and
            // inactive.
            return HideAll(false);
        }

        public override void Dispose()
        {
            updateFuture.SafeDispose();
            base.Dispose();
        }

        public IEnumerator HideAll(bool animated = true)
        {
            // HideAll is not an iterator, so this stop happens when HideAll is called, not when
            // the returned enumerator is first advanced.
            updateFuture.SafeDispose();
            return DOTween.Sequence()
                .Join(SceneRoot.Tap.DOFade(0f, !animated ? 0f : FadeDuration))
                .Join(SceneRoot.Drag.DOFade(0f, !animated ? 0f : FadeDuration))
                .Join(SceneRoot.Pinch.DOFade(0f, !animated ? 0f : FadeDuration))
                .OnComplete(() =>
                {
                    SceneRoot.Tap.gameObject.SetActive(false);
                    SceneRoot.Drag.gameObject.SetActive(false);
                    SceneRoot.Pinch.gameObject.SetActive(false);
                })
                .Await();
        }

        public void ShowTap(Vector3 targetWorldPosition, Camera targetRenderCamera = null, bool flipX = false)
        {
            updateFuture.SafeDispose();

            if (targetRenderCamera == null)
                targetRenderCamera = UiCameraService.UICamera;

            // The sign of the tap's local x scale is its mirroring, and it is negated only when it
            // disagrees with flipX: scale.x 1 with flipX true becomes -1, while -1 with flipX true
            // is left as is.
            if ((flipX && SceneRoot.Tap.transform.localScale.x > 0) ||
                (!flipX && SceneRoot.Tap.transform.localScale.x < 0))
            {
                SceneRoot.Tap.transform.localScale = new Vector3(
                    -SceneRoot.Tap.transform.localScale.x,
                    SceneRoot.Tap.transform.localScale.y,
                    SceneRoot.Tap.transform.localScale.z);
            }

            SceneRoot.Tap.gameObject.SetActive(true);
            SceneRoot.Tap.DOFade(1f, FadeDuration);
            // The follow loop re-places the hint every frame, so it keeps tracking the target even
            // if the render camera moves.
            updateFuture = UpdateTapPosition(targetWorldPosition, targetRenderCamera).StartAndCatch();
        }

        public void ShowDrag(Vector3 fromWorldPosition, Vector3 toWorldPosition,
            Camera fromRenderCamera = null, Camera toRenderCamera = null)
        {
            updateFuture.SafeDispose();

            // Each null camera falls back to the UI camera, so both ends default to UI positions.
            if (fromRenderCamera == null)
                fromRenderCamera = UiCameraService.UICamera;

            if (toRenderCamera == null)
                toRenderCamera = UiCameraService.UICamera;

            SceneRoot.Drag.gameObject.SetActive(true);
            SceneRoot.Drag.DOFade(1f, FadeDuration);
            updateFuture = UpdateDragPosition(fromWorldPosition, toWorldPosition,
                fromRenderCamera, toRenderCamera).StartAndCatch();
        }

        /// <summary>
        /// The older form: a drag from a point of the UI to a point that the island's camera renders.
        /// </summary>
        public void ShowDrag(Vector3 fromWorldPosition, Vector3 toWorldPosition, Camera isoCamera)
        {
            // The null start camera falls back to the UI camera, and isoCamera projects the end
            // point.
            ShowDrag(fromWorldPosition, toWorldPosition, null, isoCamera);
        }

        public IEnumerator ShowPinchToZoom()
        {
            // The pinch hint always opens at anchored position (1, 1) and gets the zoom-in
            // trigger.
            var positionOffset = new Vector2(1, 1);
            var triggerZoomIn = true;

            SceneRoot.PinchRectTransform.anchoredPosition = positionOffset;
            SceneRoot.Pinch.gameObject.SetActive(true);
            SceneRoot.PinchAnimator.SetTrigger(triggerZoomIn ? ZoomIn : ZoomOut);
            // The pinch hint has no follow loop and leaves updateFuture as it is; the returned
            // enumerator finishes when the fade-in completes.
            return SceneRoot.Pinch.DOFade(1f, FadeDuration).WaitForCompletion().Yield();
        }

        private IEnumerator UpdateTapPosition(Vector3 targetWorldPosition, Camera renderCamera)
        {
            // Runs until it is disposed through updateFuture or until the scene root's GameObject
            // compares equal to null, as Unity makes destroyed objects do.
            while (SceneRoot.gameObject != null)
            {
                SceneRoot.TapRectTransform.position =
                    TransformFromRenderWorldspaceToCanvasWorldspace(targetWorldPosition, renderCamera);
                SetLocalZValueToZero(SceneRoot.TapRectTransform);
                yield return null;
            }
        }

        private IEnumerator UpdateDragPosition(Vector3 fromWorldPosition, Vector3 toWorldPosition,
            Camera fromRenderCamera, Camera toRenderCamera)
        {
            while (SceneRoot.gameObject != null)
            {
                var from = TransformFromRenderWorldspaceToCanvasWorldspace(fromWorldPosition, fromRenderCamera);
                var to = TransformFromRenderWorldspaceToCanvasWorldspace(toWorldPosition, toRenderCamera);

                SceneRoot.DragRectTransform.position = from;
                // The drag graphic starts at from, and its size spans to the end point. The
                // world-space difference is divided by the canvas's x scale to get canvas units,
                // so (2, 1) under scale 0.01 gives sizeDelta (200, 100); z is dropped by the
                // Vector2 conversion.
                SceneRoot.DragRectTransform.sizeDelta = (to - from) / SceneRoot.Canvas.transform.localScale.x;
                yield return null;
            }
        }

        private Vector3 TransformFromRenderWorldspaceToCanvasWorldspace(Vector3 targetWorldPosition,
            Camera renderCamera)
        {
            // Projects the point to screen pixels through the camera that renders it, then back
            // through the UI camera, so the result sits where the point appears on screen.
            // ScreenToWorldPoint uses the screen z as the distance in front of the UI camera.
            var screenPos = renderCamera.WorldToScreenPoint(targetWorldPosition);
            return UiCameraService.UICamera.ScreenToWorldPoint(screenPos);
        }
    }
}
