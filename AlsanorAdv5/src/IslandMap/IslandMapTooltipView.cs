/*
 * Base tooltip view: a CanvasGroup for fading and the button that triggers the tooltip's action.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandMapTooltipView : MonoBehaviour
    {
        public CanvasGroup CanvasGroup;
        public Button ActionButton;
    }
}
