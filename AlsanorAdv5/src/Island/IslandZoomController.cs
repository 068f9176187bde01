/*
 * Drives zoom of the island camera from scroll and pinch input, and tweens the size back when a
 * gesture ends past its limits. Init must run first, since it supplies the camera, the bounds and
 * the settings that every other method reads. Each zoom step kills any running bounce tween,
 * rescales and moves the camera, then clamps it to the bounds; a bounce tween moves the camera on
 * each update around the last zoom center. While the island map is available, a release past the
 * maximum threshold springs back the first time but not a second time, unless a zoom step in
 * between dropped to the threshold or below.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Future = Alsanor.Coroutines.Future;

namespace Alsanor.Adv5.Island
{
    public class IslandZoomController
        : IDisposable,
          IPinchHandler,
          IEndPinchHandler,
          IScrollHandler,
          IEventSystemHandler
    {
        [Inject]
        public ConstantsConfigService ConstantsConfigService { get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public IslandStateService IslandStateService { private get; set; }

        [Inject]
        public VisitFriendsStateService VisitFriendsStateService { private get; set; }

        private Camera camera;
        private Bounds bounds;
        private Tweener boundsTweener;
        private Vector2 lastZoomCenter;
        private float lastOrthographicSize;
        private IslandCameraSettings cameraSettings;
        private Future openIslandMapFuture;
        /// <summary>
        /// Set when a release past the maximum threshold bounced back; cleared by a zoom step at or
        /// below the threshold and by the next release past it.
        /// </summary>
        private bool hasZoomedOutToBounceFromMaxSizeBefore;

        public void Init(Bounds bounds, Camera camera, string assetResolution)
        {
            this.camera = camera;
            this.bounds = bounds;
            this.cameraSettings = GetCameraSettings(assetResolution);
            // Every settings object starts the camera at 800.
            camera.orthographicSize = cameraSettings.CameraDefaultSize;
        }

        public void Dispose()
        {
            // Stops a running bounce so it no longer updates the camera after disposal.
            if (boundsTweener != null)
            {
                boundsTweener.Kill();
            }
        }

        public void OnScroll(PointerEventData eventData)
        {
            // Scroll becomes a multiplier around 1: scrollDelta.y of 1 at speed 0.1 gives 1.1, -1
            // gives 0.9, and the webgl speed 0.03 gives 1.03.
            Zoom(1 + (eventData.scrollDelta.y*cameraSettings.ScrollSpeed), eventData.position, Vector2.zero);
        }

        public void OnEndScroll(PointerEventData eventData)
        {
            BounceBack();
        }

        public void OnPinch(PinchEventData eventData)
        {
            Zoom(eventData.pinchFactor, eventData.position, eventData.moveDelta);
        }

        public void OnEndPinch(PinchEventData eventData)
        {
            BounceBack();
        }

        private void Zoom(float multiplier, Vector2 zoomCenter, Vector2 zoomCenterMoveDelta)
        {
            // Non-positive multipliers are dropped, e.g. a scroll of -10 or less at speed 0.1.
            if (multiplier > 0)
            {
                // A bounce tween writes the camera size each frame, so it is stopped first to keep
                // it from changing the camera alongside the manual zoom.
                if (boundsTweener != null)
                {
                    boundsTweener.Kill();
                }

                camera.ZoomAndTranslate(multiplier,
                    zoomCenter,
                    zoomCenterMoveDelta,
                    cameraSettings.MinCameraSize,
                    cameraSettings.CameraMaxSize);

                if (IsIslandMapAvailable())
                {
                    HandleIslandMapOpenBehaviour();
                }

                camera.ClampToBounds(bounds);
                // Later bounce updates zoom around this stored point.
                lastZoomCenter = zoomCenter;
            }
        }

        private void HandleIslandMapOpenBehaviour()
        {
            // Above the threshold the flag is kept; any step at or below it clears the flag.
            if (CameraReachedMaxSizeToBounce())
            {
                if (hasZoomedOutToBounceFromMaxSizeBefore && openIslandMapFuture == null)
                {
                }
            }
            else
            {
                hasZoomedOutToBounceFromMaxSizeBefore = false;
            }
        }

        public void Zoom(float zoomNormalised, float speed)
        {
            camera.ZoomNormalised(zoomNormalised, cameraSettings.MinCameraSize, cameraSettings.CameraMaxSize, speed);
        }

        public YieldInstruction ZoomAsync(float zoomNormalised, float speed)
        {
            return camera.ZoomNormalisedAsync(zoomNormalised, cameraSettings.MinCameraSize, cameraSettings.CameraMaxSize, speed);
        }

        public void ZoomUnnormalizedAsync(float cameraSize, float speed)
        {
            camera.DOOrthoSize(cameraSize, speed).SetEase(Ease.InOutSine);
        }

        public float GetNormalizedZoomValue()
        {
            // Maps the size to 0..1 between the two limits: with limits 622.2 and 1550, a size of
            // 800 gives 177.8/927.8 ≈ 0.19; sizes outside clamp to 0 or 1.
            return Mathf.Clamp01((camera.orthographicSize - cameraSettings.MinCameraSize)/
                                 (cameraSettings.CameraMaxSize - cameraSettings.MinCameraSize));
        }

        public float GetZoomValue()
        {
            return camera.orthographicSize;
        }

        public void SetZoomValue(float cameraSize)
        {
            camera.orthographicSize = cameraSize;
        }

        public void LookAt(Vector3 position)
        {
            // Keeps the camera's own z so only x and y move.
            position.z = camera.transform.position.z;
            camera.transform.position = position;
        }

        bool IsIslandMapAvailable()
        {
            return IslandStateService.IsFeatureAvailable && !VisitFriendsStateService.IsVisitingAFriend();
        }

        private void BounceBack()
        {
            // Records the starting size so OnUpdateOrthographicSize can compute each frame's
            // change as a ratio.
            lastOrthographicSize = camera.orthographicSize;
            if (CameraReachedMinSizeToBounce())
            {
                // Below the elastic minimum, eases out to it with an overshoot.
                boundsTweener = camera.DOOrthoSize(cameraSettings.MinCameraSizeElastic, cameraSettings.BounceDuration)
                    .SetEase(Ease.OutBack)
                    .OnUpdate(OnUpdateOrthographicSize);
            }

            // Only sizes above the threshold go on; without the island map they always tween back
            // to it.
            if (!CameraReachedMaxSizeToBounce()) return;

            if (IsIslandMapAvailable())
            {
                HandleIslandMapBounceBehaviour();
            }
            else
            {
                boundsTweener = camera.DOOrthoSize(cameraSettings.BounceBackThresholdMaxSize, cameraSettings.BounceDuration)
                    .SetEase(Ease.OutBack)
                    .OnUpdate(OnUpdateOrthographicSize);
            }
        }

        private void HandleIslandMapBounceBehaviour()
        {
            // The first release past the threshold bounces back and sets the flag; the next one
            // clears it without a tween, leaving the camera zoomed out.
            if (!hasZoomedOutToBounceFromMaxSizeBefore)
            {
                hasZoomedOutToBounceFromMaxSizeBefore = true;
                boundsTweener = camera.DOOrthoSize(cameraSettings.BounceBackThresholdMaxSize,
                        cameraSettings.BounceDuration)
                    .SetEase(Ease.OutBack)
                    .OnUpdate(OnUpdateOrthographicSize);
            }
            else
            {
                hasZoomedOutToBounceFromMaxSizeBefore = false;
            }
        }

        private bool CameraReachedMinSizeToBounce()
        {
            return camera.orthographicSize < cameraSettings.MinCameraSizeElastic;
        }

        private bool CameraReachedMaxSizeToBounce()
        {
            return camera.orthographicSize > cameraSettings.BounceBackThresholdMaxSize;
        }

        private void OnUpdateOrthographicSize()
        {
            // Ratio of previous to new size, e.g. 1500 to 1490 gives about 1.0067, used to move
            // the camera relative to the last zoom center as the size changes; the new size is
            // then stored for the next update.
            var scale = lastOrthographicSize/camera.orthographicSize;
            camera.TranslateToZoomCenter(scale, lastZoomCenter, Vector2.zero);
            camera.ClampToBounds(bounds);
            lastOrthographicSize = camera.orthographicSize;
        }

        private IslandCameraSettings GetCameraSettings(string assetResolution)
        {
            Dictionary<string, IslandCameraSettings> mapAssetResolutionToCameraSettings =
                new Dictionary<string, IslandCameraSettings>()
                {
                    {"hd", new IslandCameraSettings(ConstantsConfigService.IsometryConstantConfig.CameraZoomLevelHD)},
                    {"sd", new IslandCameraSettings(ConstantsConfigService.IsometryConstantConfig.CameraZoomLevelSD)},
                    {"webgl", new IslandCameraSettingsDynamic()}
                };

            // An asset resolution other than "hd", "sd" or "webgl" makes the indexer throw
            // KeyNotFoundException. All three settings are built on each call, and only the
            // selected one is kept.
            var cameraSettings = mapAssetResolutionToCameraSettings[assetResolution];
            return cameraSettings;
        }
    }
}
