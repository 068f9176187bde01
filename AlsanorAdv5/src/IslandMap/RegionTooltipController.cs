/*
 * Region tooltip controller that adds nothing beyond the base tooltip behaviour.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandMap
{
    public class RegionTooltipController : IslandMapTooltipController
    {
        public RegionTooltipController(IslandMapTooltipView view, IslandMapTooltipState state, IslandMapOffset islandMapOffset) 
            : base(view, state, islandMapOffset)
        {
        }
    }
}
