/*
 * Component holding inspector-assigned containers and renderers for a selection view's tiles,
 * arrows and shadow, with no logic of its own.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class SelectionViewGridSize : MonoBehaviour
    {
    	public Transform Container;
        public Transform ArrowContainer;
        public MeshRenderer ShadowRenderer;
        public MeshRenderer[] TileRenderers;
    	public SpriteRenderer[] ArrowRenderers;
	}
}
