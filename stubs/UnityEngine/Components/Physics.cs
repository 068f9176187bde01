// Stands in for the Unity engine's Physics and Physics2D queries: a 2D point test over the active colliders
// (the ray's origin against each shape); no physics simulation runs.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray, float.PositiveInfinity);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask = -1)
        {
            var hits = new List<RaycastHit>();
            Collider.all.RemoveAll(c => c == null);
            foreach (var c in Collider.all)
            {
                if (!c.Active || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                Vector3 o = ray.origin;
                if (o.x < b.min.x || o.x > b.max.x || o.y < b.min.y || o.y > b.max.y) continue;
                float distance = Mathf.Abs(b.center.z - o.z);
                if (distance <= maxDistance) hits.Add(new RaycastHit(c, new Vector3(o.x, o.y, b.center.z), distance));
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask);
            hit = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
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

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1)
        {
            var all = OverlapPointAll(point, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            var point = new Vector2(ray.origin.x, ray.origin.y);
            return System.Array.ConvertAll(OverlapPointAll(point, layerMask), c => new RaycastHit2D(c, point, Mathf.Abs(c.transform.position.z - ray.origin.z)));
        }

        public static RaycastHit2D GetRayIntersection(Ray ray, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            var all = GetRayIntersectionAll(ray, distance, layerMask);
            return all.Length > 0 ? all[0] : default;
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
