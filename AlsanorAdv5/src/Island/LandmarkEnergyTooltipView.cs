/*
 * View for the landmark energy tooltip, exposing its collect button.
 */
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class LandmarkEnergyTooltipView : IslandTooltipView
    {
        public Button CollectButton;
    }
}
