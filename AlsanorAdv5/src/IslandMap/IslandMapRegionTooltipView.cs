/*
 * Region tooltip view type; it adds no fields to the base tooltip view.
 */
using UnityEngine;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandMapRegionTooltipView : IslandMapTooltipView
    {
    }
}
