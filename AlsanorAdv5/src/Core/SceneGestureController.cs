using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Zoom and pan of a scene's camera by pinch and mouse wheel, kept inside the scene picture.
    /// The other cameras of the scene (effect overlays) follow the scene camera. The drag
    /// threshold shrinks as the player zooms in, so small moves still pan a close view.
    /// </summary>
    public class SceneGestureController
    {
        public const float ZoomOutDuration = 0.4f;

        /// <summary>
        /// Zoom per unit of mouse-wheel scroll.
        /// </summary>
        public const float ScrollZoomFactor = 0.1f;

        /// <summary>
        /// The closest zoom as a share of the farthest.
        /// </summary>
        public const float MinCameraSizeFactor = 0.4f;

        protected Camera sceneCamera;
        protected List<Camera> otherCameras = new List<Camera>();
        protected EventSystemService eventSystemService;

        /// <summary>
        /// Where the camera was at Init: the centre of the scene picture.
        /// </summary>
        protected Vector3 startPosition;

        protected float maxOrthographicSize;
        protected float minOrthographicSize;

        private Tween zoomOutTween;

        public void Init(Camera sceneCamera, List<Camera> otherCameras, EventSystemService eventSystemService)
        {
            this.sceneCamera = sceneCamera;
            this.otherCameras = otherCameras ?? new List<Camera>();
            this.eventSystemService = eventSystemService;
            startPosition = sceneCamera.transform.position;

            CalculateCameraZoomBounds();
            UpdateOtherCameras();
            UpdateDragThreshold();
        }

        /// <summary>
        /// The farthest zoom shows the whole scene width at the camera's aspect, or its full height
        /// where that is less.
        /// </summary>
        public virtual void CalculateCameraZoomBounds()
        {
            maxOrthographicSize = Mathf.Min(
                SceneConstants.SceneSize.x / sceneCamera.aspect,
                SceneConstants.MaxHeightFromSceneSize(SceneConstants.SceneSize)
            ) / 2f;
            minOrthographicSize = maxOrthographicSize * MinCameraSizeFactor;
        }

        public virtual void OnScroll(PointerEventData eventData)
        {
            Zoom(1f + eventData.scrollDelta.y * ScrollZoomFactor, eventData.position, Vector2.zero);
            UpdateOtherCameras();
        }

        public virtual void OnPinch(PinchEventData eventData)
        {
            Zoom(eventData.pinchFactor, eventData.position, eventData.moveDelta);
            UpdateOtherCameras();
        }

        /// <summary>
        /// Tweens back to the whole scene, centred where it started.
        /// </summary>
        public void ZoomOut()
        {
            zoomOutTween.SafeKill(false);
            Vector3 target = new Vector3(startPosition.x, startPosition.y, sceneCamera.transform.position.z);
            zoomOutTween = DOTween.Sequence()
                .Join(sceneCamera.DOOrthoSize(maxOrthographicSize, ZoomOutDuration))
                .Join(sceneCamera.transform.DOMove(target, ZoomOutDuration))
                .OnUpdate(UpdateOtherCameras)
                .OnComplete(() =>
                {
                    UpdateOtherCameras();
                    UpdateDragThreshold();
                });
        }

        protected virtual void Zoom(float zoomMultiplier, Vector2 zoomCenter, Vector2 zoomCenterMoveDelta)
        {
            if (zoomMultiplier <= 0)
            {
                return;
            }

            zoomOutTween.SafeKill(false);
            sceneCamera.ZoomAndTranslate(zoomMultiplier, zoomCenter, zoomCenterMoveDelta, minOrthographicSize, maxOrthographicSize);
            ClampCameraToScreenBounds();
            UpdateDragThreshold();
        }

        /// <summary>
        /// Keeps the view inside the scene picture around the start position.
        /// </summary>
        protected virtual void ClampCameraToScreenBounds()
        {
            sceneCamera.ClampToScreenBounds(startPosition, new Vector2(maxOrthographicSize * sceneCamera.aspect, maxOrthographicSize));
        }

        protected void UpdateOtherCameras()
        {
            foreach (var camera in otherCameras)
            {
                if (camera == null)
                {
                    continue;
                }

                Vector3 position = sceneCamera.transform.position;
                camera.transform.position = new Vector3(position.x, position.y, camera.transform.position.z);
                camera.orthographicSize = sceneCamera.orthographicSize;
            }
        }

        /// <summary>
        /// The drag threshold follows the zoom: at the farthest zoom it is the device's, closer in
        /// it shrinks in proportion to the camera size.
        /// </summary>
        protected void UpdateDragThreshold()
        {
            if (eventSystemService != null && maxOrthographicSize > 0f)
            {
                eventSystemService.SetDragThresholdFactor(sceneCamera.orthographicSize / maxOrthographicSize);
            }
        }
    }
}
