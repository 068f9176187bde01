/*
 * Projects a Unity Bounds through a camera into a 2D Rect, either in canvas space or in screen
 * pixels.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public static class BoundsExtensions
    {
        public static Rect ToRectInCanvas(this Bounds bounds, Camera camera, Canvas canvas)
        {
            Vector3 imageBottomLeft = canvas.WorldToCanvasWorldSpace(bounds.min, camera);
            Vector3 imageTopRight = canvas.WorldToCanvasWorldSpace(bounds.max, camera);

            // The Vector3 corners convert to Vector2, dropping z, and the size is the difference
            // between the two corners.
            return new Rect(imageBottomLeft, imageTopRight - imageBottomLeft);
        }

        /// <summary>
        /// Writes into the caller's rect and also returns it. Setting min and then max fixes both
        /// corners, so the result spans the screen points of bounds.min and bounds.max.
        /// </summary>
        public static Rect ToScreenRect(this Bounds bounds, ref Rect rect, Camera camera)
        {
            rect.position = camera.WorldToScreenPoint(bounds.center);
            rect.min = camera.WorldToScreenPoint(bounds.min);
            rect.max = camera.WorldToScreenPoint(bounds.max);
            return rect;
        }
    }
}
