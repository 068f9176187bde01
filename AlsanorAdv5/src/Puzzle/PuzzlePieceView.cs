/*
 * Holds the renderer, mesh, collider and highlight material for one puzzle piece.
 */
using UnityEngine;

namespace Alsanor.Adv5.Puzzle
{
    public class PuzzlePieceView : MonoBehaviour
    {
        public MeshRenderer Renderer;
        public MeshFilter Filter;
        public MeshCollider Collider;

        public Material HighlightMaterial;
    }
}
