using DG.Tweening;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Zoom and pan of an orthographic camera by touch: the orthographic size is the zoom, and the
    /// camera moves so the point under the fingers stays where it is on screen.
    /// </summary>
    public static class CameraExtensions
    {
        /// <summary>
        /// A multiplier above 1 zooms in (the size shrinks by it), below 1 zooms out; the size stays
        /// within minSize and maxSize. zoomCenter and zoomCenterMoveDelta are screen positions: the
        /// world point under zoomCenter keeps its place and then follows the fingers' movement.
        /// </summary>
        public static void ZoomAndTranslate(this Camera camera, float multiplier, Vector2 zoomCenter, Vector2 zoomCenterMoveDelta, float minSize, float maxSize)
        {
            float oldSize = camera.orthographicSize;
            float newSize = Mathf.Clamp(oldSize / multiplier, minSize, maxSize);
            camera.orthographicSize = newSize;
            camera.TranslateToZoomCenter(oldSize / newSize, zoomCenter, zoomCenterMoveDelta);
        }

        /// <summary>
        /// Moves the camera after its size changed by scale (old size / new size) so that the world
        /// point that was under the screen position zoomCenter is under it again, then by the
        /// screen movement delta.
        /// </summary>
        public static void TranslateToZoomCenter(this Camera camera, float scale, Vector2 zoomCenter, Vector2 delta)
        {
            float pixelHeight = camera.pixelHeight > 0 ? camera.pixelHeight : 1f;
            float newUnitsPerPixel = 2f * camera.orthographicSize / pixelHeight;
            float oldUnitsPerPixel = newUnitsPerPixel * scale;

            Vector2 screenCenter = new Vector2(camera.pixelWidth / 2f, camera.pixelHeight / 2f);
            Vector2 offsetFromCenter = zoomCenter - screenCenter;

            Vector2 move = offsetFromCenter * (oldUnitsPerPixel - newUnitsPerPixel) - delta * newUnitsPerPixel;
            Vector3 position = camera.transform.position;
            camera.transform.position = new Vector3(position.x + move.x, position.y + move.y, position.z);
        }

        /// <summary>
        /// Keeps the visible area inside bounds; where the view is larger than the bounds on an
        /// axis, the camera is centred on them on that axis.
        /// </summary>
        public static void ClampToBounds(this Camera camera, Bounds bounds)
        {
            float halfHeight = camera.orthographicSize;
            float halfWidth = halfHeight * camera.aspect;
            Vector3 position = camera.transform.position;

            position.x = ClampAxis(position.x, bounds.min.x + halfWidth, bounds.max.x - halfWidth, bounds.center.x);
            position.y = ClampAxis(position.y, bounds.min.y + halfHeight, bounds.max.y - halfHeight, bounds.center.y);
            camera.transform.position = position;
        }

        /// <summary>
        /// zoomNormalised 0 is the closest zoom (minSize), 1 the farthest (maxSize); the camera
        /// tweens there in duration seconds.
        /// </summary>
        public static Tweener ZoomNormalised(this Camera camera, float zoomNormalised, float minSize, float maxSize, float duration)
        {
            float size = Mathf.Lerp(minSize, maxSize, Mathf.Clamp01(zoomNormalised));
            return camera.DOOrthoSize(size, duration).SetEase(Ease.InOutSine);
        }

        public static YieldInstruction ZoomNormalisedAsync(this Camera camera, float zoomNormalised, float minSize, float maxSize, float duration)
        {
            return camera.ZoomNormalised(zoomNormalised, minSize, maxSize, duration).WaitForCompletion();
        }

        /// <summary>
        /// Moves the camera by a distance given in screen pixels, converted at its current zoom.
        /// </summary>
        public static void TranslateInScreenSpace(this Camera camera, Vector2 screenDelta)
        {
            float pixelHeight = camera.pixelHeight > 0 ? camera.pixelHeight : 1f;
            float unitsPerPixel = 2f * camera.orthographicSize / pixelHeight;
            camera.transform.position += new Vector3(screenDelta.x * unitsPerPixel, screenDelta.y * unitsPerPixel, 0f);
        }

        /// <summary>
        /// Keeps the visible area inside the box of the given half extents around center.
        /// </summary>
        public static void ClampToScreenBounds(this Camera camera, Vector3 center, Vector2 halfExtents)
        {
            camera.ClampToBounds(new Bounds(new Vector3(center.x, center.y, 0f), new Vector3(halfExtents.x * 2f, halfExtents.y * 2f, 0f)));
        }

        /// <summary>
        /// Zoom of a camera that draws one half of a split screen: the zoom centre is taken
        /// relative to the camera's own half of the screen.
        /// </summary>
        public static void ZoomAndTranslateSplitScreen(this Camera camera, float multiplier, Vector2 zoomCenter, Vector2 zoomCenterMoveDelta, float minSize, float maxSize)
        {
            Rect viewport = camera.rect;
            float halfWidth = Screen.width * viewport.width;
            float localX = halfWidth > 0f ? Mathf.Repeat(zoomCenter.x - Screen.width * viewport.x, halfWidth) : zoomCenter.x;
            camera.ZoomAndTranslate(multiplier, new Vector2(localX, zoomCenter.y), zoomCenterMoveDelta, minSize, maxSize);
        }

        private static float ClampAxis(float value, float min, float max, float center)
        {
            return min > max ? center : Mathf.Clamp(value, min, max);
        }
    }
}
