/*
 * Wraps one IslandViewConfig and exposes per-island lookups over its parameter dictionary; Init
 * must run before any getter, because the getters dereference the stored config.
 */
using UnityEngine;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class IslandViewConfigService
    {
        private IslandViewConfig islandViewConfig;

        public void Init(IslandViewConfig config)
        {
            islandViewConfig = config;
        }

        public Vector2 GetIslandMapOffset(IslandId island)
        {
            // The offset returned here is added to an island position to get the matching map
            // camera target.
            return islandViewConfig.IslandParameters[island].MapToIslandOffset;
        }

        public Vector2 GetWorldToGridOffset(IslandId island)
        {
            return islandViewConfig.IslandParameters[island].WorldToGridOffset;
        }

        /// <summary>
        /// Returns the whole parameter entry, so callers can read every field from a single lookup.
        /// </summary>
        public IslandParameters GetMapParameters(IslandId island)
        {
            return islandViewConfig.IslandParameters[island];
        }
    }
}
