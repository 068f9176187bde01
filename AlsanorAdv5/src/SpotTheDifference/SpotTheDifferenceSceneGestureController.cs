/*
 * Camera gestures for the split-screen scene. Drags and pans move the scene camera, and zooms
 * scale it within bounds computed from the scene size and the camera's aspect. After each change
 * the camera is clamped to the scene area and the change is mirrored to the other cameras. PanTo
 * animates the move over half a second with DOTween and clamps on every tween update.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class SpotTheDifferenceSceneGestureController : SceneGestureController
    {
        private const float MinCameraSizeFactor = 0.25f;

        public void OnDrag(PointerEventData eventData)
        {
            // The delta is negated so the scene content follows the finger.
            sceneCamera.TranslateInScreenSpace(-eventData.delta);
            ClampCameraToScreenBounds();
            UpdateOtherCameras();
        }

        public void PanTo(Vector3 worldPos)
        {
            var newCameraPos = sceneCamera.transform.position;
            newCameraPos.x = worldPos.x;
            newCameraPos.y = worldPos.y;

            sceneCamera.transform.DOMove(newCameraPos, 0.5f).OnUpdate(() =>
            {
                ClampCameraToScreenBounds();
                UpdateOtherCameras();
            });
        }

        public override void CalculateCameraZoomBounds()
        {
            // The maximum size is half the smaller of two heights: the one that fits the scene
            // width at this aspect, and the one the scene allows. For example, a width of 20 at
            // aspect 1 gives 20, so with a height limit of 12 the maximum is 6 and the minimum is
            // 1.5.
            maxOrthographicSize = Mathf.Min(
                SceneConstants.SceneSize.x / sceneCamera.aspect,
                SceneConstants.MaxHeightFromSceneSize(SceneConstants.SceneSize)
            ) / 2f;

            minOrthographicSize = maxOrthographicSize * MinCameraSizeFactor;
        }

        protected override void Zoom(float zoomMultiplier, Vector2 zoomCenter, Vector2 zoomCenterMoveDelta)
        {
            // Zero or negative multipliers are ignored because they cannot describe a scale.
            if (zoomMultiplier <= 0)
                return;

            sceneCamera.ZoomAndTranslateSplitScreen(zoomMultiplier, zoomCenter, zoomCenterMoveDelta,
                 minOrthographicSize, maxOrthographicSize);

            // The clamp area is twice as wide as it is high, matching the maximum orthographic
            // extents.
            sceneCamera.ClampToScreenBounds(startPosition,
                new Vector2(maxOrthographicSize * 2, maxOrthographicSize));

            UpdateDragThreshold();
        }

        protected override void ClampCameraToScreenBounds()
        {
            sceneCamera.ClampToScreenBounds(startPosition,
                new Vector2(maxOrthographicSize * 2, maxOrthographicSize));
        }
    }
}
