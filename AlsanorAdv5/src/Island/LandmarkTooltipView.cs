/*
 * View for landmark tooltips, exposing renovation and video ad buttons.
 */
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class LandmarkTooltipView : IslandTooltipView
    {
        public Button RenovationAvailableButton;
        public Button VideoAdAvailableButton;
    }
}
