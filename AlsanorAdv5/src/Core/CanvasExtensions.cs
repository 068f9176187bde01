using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public static class CanvasExtensions
    {
        /// <summary>
        /// The world position on the canvas that shows the given world position as the camera sees
        /// it: used to put UI (speech bubbles, tooltips) over an object of another camera.
        /// </summary>
        public static Vector3 WorldToCanvasWorldSpace(this Canvas canvas, Vector3 worldPosition, Camera camera)
        {
            Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(camera, worldPosition);
            var canvasRect = (RectTransform)canvas.transform;
            Camera canvasCamera = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;

            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect, screenPoint, canvasCamera, out localPoint);
            return canvasRect.TransformPoint(localPoint);
        }
    }
}
