/*
 * Component exposing one funnel step's label, speech bubble and glow rectangles, and spotlight
 * canvas group.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.Tutorial
{
    public class FunnelSceneBrowserPanel : MonoBehaviour
    {
        public TextMeshProUGUI label;
        public RectTransform speechbubble;
        public RectTransform glow;
        public CanvasGroup spotHighlight;
    }
}
