// Stands in for the Unity engine's colliders: they hold their shape; a 2D point test over the shape
// (polygon test for boxes and polygons) serves the hit queries of Physics and Physics2D. No physics runs.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();
        public Collider() { all.Add(this); }

        public bool enabled { get; set; } = true;
        internal bool Active => this != null && enabled && gameObject != null && gameObject.activeInHierarchy;
        internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.zero);
        public Bounds bounds => Renderer.WorldBounds(transform, LocalBounds);
    }

    // The editor's default shape, which the scene builder gives a blank collider: a box of one unit around its object.
    internal class BoxCollider : Collider
    {
        internal override Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.one);
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        internal override Bounds LocalBounds => sharedMesh != null ? sharedMesh.bounds : new Bounds();
    }

    public class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();
        public Collider2D() { all.Add(this); }

        public Vector2 offset { get; set; }
        internal bool Active => this != null && isActiveAndEnabled;

        // The shape in local space, as one or more closed paths.
        internal virtual IEnumerable<Vector2[]> LocalPaths { get { yield break; } }

        public Bounds bounds
        {
            get
            {
                bool first = true;
                var b = new Bounds(transform.position, Vector3.zero);
                foreach (var path in LocalPaths)
                    foreach (var p in path)
                    {
                        Vector3 w = transform.TransformPoint(new Vector3(p.x + offset.x, p.y + offset.y, 0f));
                        if (first) { b = new Bounds(w, Vector3.zero); first = false; } else b.Encapsulate(w);
                    }
                return b;
            }
        }

        // Even-odd test of the world point against every path of the shape.
        public bool OverlapPoint(Vector2 point)
        {
            foreach (var path in LocalPaths)
            {
                bool inside = false;
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    Vector3 a = transform.TransformPoint(new Vector3(path[i].x + offset.x, path[i].y + offset.y, 0f));
                    Vector3 b = transform.TransformPoint(new Vector3(path[j].x + offset.x, path[j].y + offset.y, 0f));
                    if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
                }
                if (inside) return true;
            }
            return false;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        // The rounded edge is taken as a square one: the box grows by the radius on every side.
        public float edgeRadius { get; set; }
        internal override IEnumerable<Vector2[]> LocalPaths
        {
            get
            {
                float x = size.x / 2f + edgeRadius, y = size.y / 2f + edgeRadius;
                yield return new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) };
            }
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        readonly List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };

        public Vector2[] points { get => (Vector2[])paths[0].Clone(); set => paths[0] = (Vector2[])(value ?? new Vector2[0]).Clone(); }
        internal override IEnumerable<Vector2[]> LocalPaths => paths;
    }
}
