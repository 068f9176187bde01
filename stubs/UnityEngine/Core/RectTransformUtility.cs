// Stands in for the Unity engine's UnityEngine.RectTransformUtility: screen points and rect transforms.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // Without a camera (an overlay canvas) a world point is a point of the screen as the stand-in's root canvases
        // lie: a canvas fills the screen with its centre at the world's origin, as EventSystem.ScreenPoint finds it.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? new Vector2(worldPoint.x + Screen.width / 2f, worldPoint.y + Screen.height / 2f) : (Vector2)cam.WorldToScreenPoint(worldPoint);

        // The world point under the screen point on the plane of the rect.
        static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            var planePoint = rect.position;
            if (cam == null)
            {
                worldPoint = new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, planePoint.z);
                return true;
            }
            var ray = cam.ScreenPointToRay(screenPoint);
            var normal = rect.rotation * Vector3.back;
            float along = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(along) < 1e-6f)
            {
                worldPoint = Vector3.zero;
                return false;
            }
            worldPoint = ray.GetPoint(Vector3.Dot(planePoint - ray.origin, normal) / along);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            rect != null && ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);

        // Bounds of the child's rect and those of its descendants, in the space of root.
        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            var rects = child.GetComponentsInChildren<RectTransform>(false);
            if (rects.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
            bool first = true;
            var bounds = new Bounds();
            foreach (var r in rects)
            {
                var rr = r.rect;
                foreach (var corner in new[] { new Vector3(rr.xMin, rr.yMin), new Vector3(rr.xMin, rr.yMax), new Vector3(rr.xMax, rr.yMax), new Vector3(rr.xMax, rr.yMin) })
                {
                    var p = root.InverseTransformPoint(r.TransformPoint(corner));
                    if (first) { bounds = new Bounds(p, Vector3.zero); first = false; }
                    else bounds.Encapsulate(p);
                }
            }
            return bounds;
        }
    }
}
