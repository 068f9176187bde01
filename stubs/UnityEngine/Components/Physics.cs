// Stands in for the Unity engine's Physics and Physics2D queries: a ray against each active 3D collider's box, and
// against each 2D collider's shape where the ray crosses the collider's plane; no physics simulation runs. A blank
// scene's camera stands level with what it draws (all at z 0), so the ray counts as a line through its origin; of hits
// at one distance, the latest made (the last loaded scene's, drawn over the others) comes first.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray, float.PositiveInfinity);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask = -1)
        {
            var hits = new List<RaycastHit>();
            Collider.all.RemoveAll(c => c == null);
            for (var i = Collider.all.Count - 1; i >= 0; i--)
            {
                var c = Collider.all[i];
                if (!c.Active || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (Crosses(ray, c.bounds, out var along) && Mathf.Abs(along) <= maxDistance) hits.Add(new RaycastHit(c, ray.GetPoint(along), Mathf.Abs(along)));
            }
            return hits.OrderBy(hit => hit.distance).ToArray();
        }

        // Where the ray's line enters the box (the slab test), at 0 when its origin is inside.
        static bool Crosses(Ray ray, Bounds b, out float distance)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (var axis = 0; axis < 3; axis++)
            {
                float o = ray.origin[axis], d = ray.direction[axis], min = b.min[axis], max = b.max[axis];
                if (Mathf.Abs(d) < 1e-9f)
                {
                    if (o < min || o > max) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (min - o) / d, t2 = (max - o) / d;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            distance = near <= 0f && far >= 0f ? 0f : near;
            return near <= far;
        }
    }

    public struct RaycastHit
    {
        readonly Collider hitCollider;
        internal RaycastHit(Collider collider, Vector3 point, float distance) { hitCollider = collider; this.point = point; this.distance = distance; }
        public Collider collider => hitCollider;
        public Transform transform => hitCollider != null ? hitCollider.transform : null;
        public Vector3 point { get; }
        public float distance { get; }
    }

    public static class Physics2D
    {
        public static bool autoSimulation { get; set; } = true;
        public static void Simulate(float step) { }

        // Every active collider whose shape holds the point, the nearest (lowest z) first.
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = -1)
        {
            Collider2D.all.RemoveAll(c => c == null);
            var found = Collider2D.all.FindAll(c => c.Active && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point));
            found.Sort((a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
            return found.ToArray();
        }

        // Every active collider whose shape holds the point where the ray's line crosses the collider's plane (z), nearest first.
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            Collider2D.all.RemoveAll(c => c == null);
            var hits = new List<RaycastHit2D>();
            foreach (var c in Collider2D.all)
            {
                if (!c.Active || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var along = Mathf.Abs(ray.direction.z) < 1e-9f ? 0f : (c.transform.position.z - ray.origin.z) / ray.direction.z;
                if (Mathf.Abs(along) > distance) continue;
                var point = ray.GetPoint(along);
                if (c.OverlapPoint(point)) hits.Add(new RaycastHit2D(c, point, Mathf.Abs(along)));
            }
            return hits.OrderBy(hit => hit.distance).ToArray();
        }
    }

    public struct RaycastHit2D
    {
        readonly Collider2D hitCollider;
        internal RaycastHit2D(Collider2D collider, Vector2 point, float distance) { hitCollider = collider; this.point = point; this.distance = distance; }
        public Collider2D collider => hitCollider;
        public Transform transform => hitCollider != null ? hitCollider.transform : null;
        public Vector2 point { get; }
        public float distance { get; }
        public static implicit operator bool(RaycastHit2D hit) => hit.hitCollider != null;
    }
}
