/*
 * Handles pinch and scroll-wheel zoom on an orthographic map camera, and eases the size back once
 * a gesture ends beyond elastic limits. Init must run before any event: it stores the camera and
 * the bounds that every step clamps to, and it sets a starting size. Each scroll or pinch step
 * goes through Zoom, which kills any running bounce tween, zooms using the pointer position and
 * remembers that point. When a gesture ends, BounceBack tweens the size and re-anchors the camera
 * on the remembered point at each tween update.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class IslandMapZoomController : IDisposable, IPinchHandler, IEndPinchHandler, IScrollHandler
    {
        #region Private
        private Camera camera;
        private Bounds bounds;
        /// <summary>
        /// Bounce tween started by BounceBack; a new zoom step or Dispose kills it.
        /// </summary>
        private Tweener boundsTweener;
        private Vector2 lastZoomCenter;
        /// <summary>
        /// Size at the previous bounce update, used to turn each tween step into a relative
        /// multiplier.
        /// </summary>
        private float lastOrthographicSize;
        private IslandMapCameraSettings cameraSettings;
        #endregion

        public void Init(Bounds bounds, Camera camera)
        {
            this.camera = camera;
            this.bounds = bounds;
            cameraSettings = new IslandMapCameraSettings();
            camera.orthographicSize = 6500f;
        }
        #region IDisposable Implementation
        public void Dispose()
        {
            if (boundsTweener != null)
            {
                boundsTweener.Kill(false);
            }
        }
        #endregion

        #region IScrollHandler Implementation
        public void OnScroll(PointerEventData eventData)
        {
            // With a ScrollSpeed of 0.1, a scroll of +1 gives 1.1 and -1 gives 0.9. A scroll large
            // enough to push the multiplier to zero or below is ignored by Zoom.
            Zoom(1 + (eventData.scrollDelta.y * cameraSettings.ScrollSpeed), eventData.position, Vector2.zero);
        }

        public void OnEndScroll(PointerEventData eventData)
        {
            BounceBack();
        }
        #endregion
        #region IPinchHandler Implementation

        public void OnPinch(PinchEventData eventData)
        {
            Zoom(eventData.pinchFactor, eventData.position, eventData.moveDelta);
        }
        #endregion
        #region IEndPinchHandler Implementation
        public void OnEndPinch(PinchEventData eventData)
        {
            BounceBack();
        }
        #endregion
        #region Public API
        public YieldInstruction ZoomUnnormalizedAsync(float cameraSize, float speed)
        {
            return
                camera.DOOrthoSize(cameraSize, speed)
                      .SetEase(Ease.InOutSine)
                      .WaitForCompletion();
        }

        public YieldInstruction ZoomAsync(float zoomNormalised, float speed)
        {
            return camera.ZoomNormalisedAsync(zoomNormalised, cameraSettings.MinCameraSize, cameraSettings.CameraMaxSize, speed);
        }

        public float GetNormalizedZoomValue()
        {
            // For example, min 10, max 110 and size 60 give (60-10)/100 = 0.5. Sizes outside the
            // range clamp to 0 or 1.
            return Mathf.Clamp01((camera.orthographicSize - cameraSettings.MinCameraSize) / (cameraSettings.CameraMaxSize - cameraSettings.MinCameraSize));
        }

        public void ZoomAt(float cameraSize)
        {
            camera.orthographicSize = cameraSize;
        }

        public float GetZoomValue()
        {
            return camera.orthographicSize;
        }

        #endregion

        #region Private Methods
        private void Zoom(float multiplier, Vector2 zoomCenter, Vector2 zoomCenterMoveDelta)
        {
            // Non-positive multipliers are dropped, which leaves the camera, the tween and the
            // zoom center untouched.
            if (multiplier > 0)
            {
                if (boundsTweener != null)
                {
                    boundsTweener.Kill();
                }

                camera.ZoomAndTranslate(multiplier, zoomCenter, zoomCenterMoveDelta, cameraSettings.MinCameraSize, cameraSettings.CameraMaxSize);
                camera.ClampToBounds(bounds);
                lastZoomCenter = zoomCenter;
            }
        }
        private void BounceBack()
        {
            // Seeds the previous size so the first tween update measures its change from the size
            // at gesture end.
            lastOrthographicSize = camera.orthographicSize;

            if (CameraReachedMinSize())
            {
                boundsTweener = camera.DOOrthoSize(cameraSettings.MinCameraSizeElastic, cameraSettings.BounceDuration)
                    .SetEase(Ease.OutBack)
                    .OnUpdate(OnUpdateOrthographicSize);
            }

            if (CameraReachedMaxSize())
            {
                boundsTweener = camera.DOOrthoSize(cameraSettings.BounceBackThresholdMaxSize, cameraSettings.BounceDuration)
                    .SetEase(Ease.OutBack)
                    .OnUpdate(OnUpdateOrthographicSize);
            }
        }

        private bool CameraReachedMinSize()
        {
            return camera.orthographicSize < cameraSettings.MinCameraSizeElastic;
        }

        private bool CameraReachedMaxSize()
        {
            return camera.orthographicSize > cameraSettings.BounceBackThresholdMaxSize;
        }

        private void OnUpdateOrthographicSize()
        {
            // If the tween takes the size from 10 to 12, this gives 10/12 ≈ 0.83. That ratio is
            // passed with the last gesture point to TranslateToZoomCenter, and the camera is then
            // clamped.
            var multiplier = lastOrthographicSize / camera.orthographicSize;
            camera.TranslateToZoomCenter(multiplier, lastZoomCenter, Vector2.zero);
            camera.ClampToBounds(bounds);
            lastOrthographicSize = camera.orthographicSize;
        }
        #endregion
    }
}
