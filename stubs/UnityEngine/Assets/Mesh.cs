// Stands in for the Unity engine's Mesh: holds the vertex data the game sets; bounds follow the vertices.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, only the vertices getter copies: normals, colors and triangles hand out the
    /// stored array itself. Triangles are also taken without checking that their indices fall
    /// within the vertices.
    /// </summary>
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        readonly Dictionary<int, Vector4[]> uvs = new Dictionary<int, Vector4[]>();

        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set { verts = (Vector3[])(value ?? new Vector3[0]).Clone(); RecalculateBounds(); } }
        public int vertexCount => verts.Length;
        public int[] triangles { get; set; } = new int[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get => System.Array.ConvertAll(colors, c => (Color32)c); set => colors = System.Array.ConvertAll(value ?? new Color32[0], c => (Color)c); }
        public Vector2[] uv { get => GetUV2(0); set => SetUV2(0, value); }
        public Vector2[] uv2 { get => GetUV2(1); set => SetUV2(1, value); }
        public Bounds bounds { get; set; }

        Vector2[] GetUV2(int channel) => uvs.TryGetValue(channel, out var v) ? System.Array.ConvertAll(v, p => new Vector2(p.x, p.y)) : new Vector2[0];
        void SetUV2(int channel, Vector2[] value) => uvs[channel] = System.Array.ConvertAll(value ?? new Vector2[0], p => new Vector4(p.x, p.y, 0f, 0f));

        public void SetUVs(int channel, List<Vector4> uvs) => this.uvs[channel] = uvs.ToArray();

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(verts[0], Vector3.zero);
            foreach (var v in verts) b.Encapsulate(v);
            bounds = b;
        }

        internal Mesh Copy()
        {
            var m = new Mesh { name = name, verts = verts, triangles = (int[])triangles.Clone(), normals = normals, colors = colors, bounds = bounds };
            foreach (var kv in uvs) m.uvs[kv.Key] = (Vector4[])kv.Value.Clone();
            return m;
        }
    }
}
