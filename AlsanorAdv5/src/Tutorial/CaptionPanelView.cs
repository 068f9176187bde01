/*
 * Holds inspector-assigned references for a caption panel: its images, particle systems, a
 * character anchor and a character sorting order.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Tutorial
{
    public class CaptionPanelView : MonoBehaviour
    {
        public Image[] SpriteRenderers;
        public ParticleSystem[] ParticleSystems;
        public Transform CharacterAnchor;
        public int CharacterSortingOrder;
    }
}
