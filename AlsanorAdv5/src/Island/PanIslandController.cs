using System;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Pans a camera over bounds by drags, keeping its position inside the bounds widened by the
    /// elastic edge; CenterAt moves it to a target, at once or over a duration.
    /// </summary>
    public class PanIslandController : IDisposable
    {
        private readonly Bounds bounds;
        private readonly float edgeRadius;
        private readonly Camera camera;
        private Tweener tweener;
        private bool dragging;

        public PanIslandController(Bounds bounds, float edgeRadius, Camera camera)
        {
            this.bounds = bounds;
            this.edgeRadius = edgeRadius;
            this.camera = camera;
        }

        public void BeginDrag()
        {
            KillTween();
            dragging = true;
        }

        /// <summary>
        /// Moves the camera against the finger: a screen delta in pixels is turned into world
        /// units by the camera's size.
        /// </summary>
        public void Drag(Vector2 screenDelta)
        {
            if (!dragging)
            {
                return;
            }
            var pixelHeight = camera.pixelHeight > 0 ? camera.pixelHeight : Screen.height;
            var worldPerPixel = pixelHeight > 0 ? camera.orthographicSize * 2f / pixelHeight : 1f;
            SetCameraPosition(GetCameraPosition() - (Vector3) (screenDelta * worldPerPixel));
        }

        public void EndDrag()
        {
            dragging = false;
            SetCameraPosition(ClampToBounds(GetCameraPosition(), 0f));
        }

        /// <summary>
        /// Moves the camera so target is in the middle of the view port (the whole screen when the
        /// rect is empty); a duration of 0 or less moves at once and gives null.
        /// </summary>
        public YieldInstruction CenterAt(Vector3 target, float duration, Rect viewPortRect, float targetOrthographicSize = -1)
        {
            KillTween();
            if (targetOrthographicSize > 0)
            {
                camera.orthographicSize = targetOrthographicSize;
            }
            var position = ClampToBounds(target - ViewPortOffset(viewPortRect), edgeRadius);
            position.z = camera.transform.position.z;
            if (duration <= 0)
            {
                camera.transform.position = position;
                return null;
            }
            tweener = camera.transform.DOMove(position, duration);
            return tweener.WaitForCompletion();
        }

        public void SetCameraPosition(Vector3 position)
        {
            position = ClampToBounds(position, edgeRadius);
            position.z = camera.transform.position.z;
            camera.transform.position = position;
        }

        public Vector3 GetCameraPosition()
        {
            return camera.transform.position;
        }

        public Vector3 GetCurrentCameraPosition()
        {
            return camera.transform.position;
        }

        public bool IsInBounds()
        {
            var position = GetCameraPosition();
            return bounds.Contains(new Vector3(position.x, position.y, bounds.center.z));
        }

        public void Dispose()
        {
            KillTween();
        }

        private void KillTween()
        {
            if (tweener != null)
            {
                tweener.Kill();
                tweener = null;
            }
        }

        /// <summary>
        /// How far the view port's centre lies from the screen's centre, in world units.
        /// </summary>
        private Vector3 ViewPortOffset(Rect viewPortRect)
        {
            if (viewPortRect.width <= 0 || viewPortRect.height <= 0)
            {
                return Vector3.zero;
            }
            var worldHeight = camera.orthographicSize * 2f;
            var worldWidth = worldHeight * (Screen.height > 0 ? (float) Screen.width / Screen.height : 1f);
            return new Vector3((viewPortRect.center.x - 0.5f) * worldWidth, (viewPortRect.center.y - 0.5f) * worldHeight, 0f);
        }

        private Vector3 ClampToBounds(Vector3 position, float margin)
        {
            if (bounds.size == Vector3.zero)
            {
                return position;
            }
            position.x = Mathf.Clamp(position.x, bounds.min.x - margin, bounds.max.x + margin);
            position.y = Mathf.Clamp(position.y, bounds.min.y - margin, bounds.max.y + margin);
            return position;
        }
    }
}
