using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The regions of the islands (RegionConfig, in RegionConfigService.cs): the areas the player
    /// unlocks, each at its origin on the grid. Configs and ConfigAt answer for the island the
    /// player is on, which SwitchIsland changes.
    /// </summary>
    public class RegionConfigService
    {
        private List<RegionConfig> configs = new List<RegionConfig>();

        public IslandId CurrentIsland { get; private set; } = IslandId.Island_1;

        public void Init(IEnumerable<RegionConfig> regionConfigs)
        {
            configs = regionConfigs == null ? new List<RegionConfig>() : regionConfigs.ToList();
        }

        public void SwitchIsland(IslandId island)
        {
            CurrentIsland = island;
        }

        /// <summary>
        /// The regions of the current island.
        /// </summary>
        public IEnumerable<RegionConfig> Configs
        {
            get { return configs.Where(config => IslandOf(config) == CurrentIsland); }
        }

        /// <summary>
        /// The current island's region at the origin, or null.
        /// </summary>
        public RegionConfig ConfigAt(IntVector origin)
        {
            return Configs.FirstOrDefault(config => config.Origin == origin);
        }

        /// <summary>
        /// A config that names no island belongs to the first.
        /// </summary>
        private static IslandId IslandOf(RegionConfig config)
        {
            return config.Island == 0 ? IslandId.Island_1 : config.Island;
        }
    }
}
