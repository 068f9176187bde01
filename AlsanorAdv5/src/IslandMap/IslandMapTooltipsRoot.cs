/*
 * Scene references for the tooltips controller: the tooltip view prefabs spawned through the pool,
 * the container they are parented under, and the floating tooltip view.
 */
using PathologicalGames;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandMapTooltipsRoot : SceneRoot<IslandMapTooltipsRoot, IslandMapTooltipsController>
    {
        public IslandMapTimerTooltipView IslandMapTimerTooltipPrefab;
        public IslandMapRegionTooltipView IslandMapRegionTooltipView;
        public FloatingTooltipView IslandMapFloatingTooltipView;
        public Transform TooltipsContainer;
        public SpawnPool TooltipsPool;
    }
}
