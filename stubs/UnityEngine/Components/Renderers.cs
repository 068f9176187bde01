// Stands in for the Unity engine's renderers (Renderer, SpriteRenderer, MeshRenderer, TrailRenderer,
// ParticleSystemRenderer, MeshFilter) and SortingLayer: they hold what the game sets; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Renderers keep shared materials, a property block and a sorting layer, and compute world
    /// bounds from the local bounds of a MeshFilter's mesh or a sprite, carried through the
    /// transform. isVisible here only asks whether the renderer is enabled on an active object,
    /// while Unity's is true only when some camera sees it.
    /// </summary>
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool copied;
        MaterialPropertyBlock block;
        string layerName = "Default";

        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && gameObject != null && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get => layerName; set => layerName = SortingLayer.Register(value); }
        public int sortingLayerID { get => SortingLayer.NameToID(layerName); set => layerName = SortingLayer.IDToName(value); }

        public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set { shared = new[] { value }; copied = false; } }
        public Material[] sharedMaterials { get => (Material[])shared.Clone(); set { shared = value ?? new Material[0]; copied = false; } }

        // Like the engine, reading material makes this renderer's own copy of its shared materials.
        public Material material
        {
            get { OwnMaterials(); return sharedMaterial; }
            set => sharedMaterial = value;
        }

        void OwnMaterials()
        {
            if (copied) return;
            for (int i = 0; i < shared.Length; i++) if (shared[i] != null) shared[i] = new Material(shared[i]);
            copied = true;
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.CopyFrom(block);
        public void SetPropertyBlock(MaterialPropertyBlock properties) { block = block ?? new MaterialPropertyBlock(); block.CopyFrom(properties); }

        // World bounds: the local bounds through the transform.
        public virtual Bounds bounds => WorldBounds(transform, LocalBounds);
        internal virtual Bounds LocalBounds
        {
            get { var f = GetComponent<MeshFilter>(); return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds(); }
        }

        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            Vector3 min = local.min, max = local.max;
            var b = new Bounds(t.TransformPoint(min), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
            return b;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        internal override Bounds LocalBounds => sprite != null ? sprite.bounds : new Bounds();
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        /// <summary>
        /// No trail points are kept, so Clear has nothing to remove, where Unity's wipes the drawn
        /// trail.
        /// </summary>
        public void Clear() { }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public Mesh mesh { get; set; }
        public Vector3 pivot { get; set; }
    }

    public class MeshFilter : Component
    {
        Mesh own;
        public Mesh sharedMesh { get; set; }
        public Mesh mesh
        {
            get
            {
                if (own == null || own != sharedMesh) { own = sharedMesh != null ? sharedMesh.Copy() : new Mesh(); sharedMesh = own; }
                return own;
            }
            set { sharedMesh = value; own = value; }
        }
    }

    public struct SortingLayer
    {
        static readonly List<string> names = new List<string> { "Default" };
        public string name { get; private set; }

        public static SortingLayer[] layers => names.ConvertAll(n => new SortingLayer { name = n }).ToArray();
        public static int NameToID(string name) => name == "Default" ? 0 : Animator.StringToHash(name);
        public static string IDToName(int id) => names.Find(n => NameToID(n) == id) ?? "";

        // The project's layer list is not at hand: a layer exists once the game names it.
        internal static string Register(string name)
        {
            if (!string.IsNullOrEmpty(name) && !names.Contains(name)) names.Add(name);
            return name;
        }
    }
}
