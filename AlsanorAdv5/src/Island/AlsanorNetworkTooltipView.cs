/*
 * Holds the network tooltip's fading inner group, its tap button and its icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class AlsanorNetworkTooltipView : IslandTooltipView
    {
        public CanvasGroup SubCanvasGroup;
        public Button Button;
        public Image Icon;
    }
}
