/*
 * Holds one puzzle piece's id, position, mesh geometry and the indices of the pieces it connects
 * to, all set once by the constructor and read-only afterward. CreateMesh turns the stored
 * geometry into a Unity Mesh.
 */
using System;
using UnityEngine;


namespace Alsanor.Adv5.Puzzle
{
    /// <summary>
    /// Serializable together with SerializeField lets Unity serialize the private fields.
    /// </summary>
    [Serializable]
    public class PuzzlePiece
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private Vector2 position;
        [SerializeField]
        private Vector3[] verticies;
        [SerializeField]
        private int[] triangles;
        [SerializeField]
        private Vector2[] uv;
        [SerializeField]
        private int[] connections;


        public PuzzlePiece(
            int id,
            Vector2 position,
            Vector3[] verticies,
            int[] triangles,
            Vector2[] uv,
            int[] connections
        )
        {
            this.id = id;
            this.position = position;
            // The arrays are kept by reference, so later changes by the caller show up here and in
            // new meshes.
            this.verticies = verticies;
            this.triangles = triangles;
            this.uv = uv;
            this.connections = connections;
        }


        public int Id
        {
            get { return this.id; }
        }

        public Vector2 Position
        {
            get { return this.position; }
        }

        public int[] Connections
        {
            get { return this.connections; }
        }


        public Mesh CreateMesh()
        {
            // The initializer assigns vertices before triangles, so the triangle indices can refer
            // to existing vertices.
            return new Mesh
            {
                vertices = this.verticies,
                triangles = this.triangles,
                uv = this.uv,
            };
        }
    }
}
