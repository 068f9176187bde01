// Stands in for Unity uGUI's UnityEngine.UI.VertexHelper: the vertices and triangles a graphic builds for its mesh.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// AddVert leaves each vertex's normal and tangent at zero, where Unity fills in default
    /// values.
    /// </summary>
    public class VertexHelper : IDisposable
    {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public void Clear()
        {
            m_Vertices.Clear();
            m_Indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            var v = new UIVertex();
            v.position = position;
            v.color = color;
            v.uv0 = new Vector4(uv0.x, uv0.y, 0f, 0f);
            m_Vertices.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
        {
            if (verts != null) m_Vertices.AddRange(verts);
            if (indices != null) m_Indices.AddRange(indices);
        }

        public void Dispose() => Clear();
    }
}
