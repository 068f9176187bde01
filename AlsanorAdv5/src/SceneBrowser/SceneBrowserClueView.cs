/*
 * Holds Inspector-assigned images for a clue slot: unknown, found, found container, two glows.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.SceneBrowser
{
    public class SceneBrowserClueView : MonoBehaviour
    {
        public Image Unknown;
        public Image Found;
        public RectTransform FoundContainer;
        public Image Glow1;
        public Image Glow2;
    }
}
