using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The iso item configs by id. Before Init there are none, so every lookup finds nothing.
    /// </summary>
    public class IsoItemConfigService
    {
        private List<IsoItemConfig> configs = new List<IsoItemConfig>();
        private Dictionary<string, IsoItemConfig> configsById = new Dictionary<string, IsoItemConfig>();

        /// <summary>
        /// Replaces all configs. When two configs share an id, the later one wins the lookup by id.
        /// </summary>
        public void Init(List<IsoItemConfig> isoItemConfigs)
        {
            configs = isoItemConfigs != null ? isoItemConfigs.Where(config => config != null).ToList() : new List<IsoItemConfig>();
            configsById = new Dictionary<string, IsoItemConfig>();
            foreach (var config in configs)
            {
                if (config.Id != null)
                {
                    configsById[config.Id] = config;
                }
            }
        }

        /// <summary>
        /// Nothing for an unknown or null id.
        /// </summary>
        public OptionalResult<IsoItemConfig> GetConfig(string isoItemId)
        {
            IsoItemConfig config;
            if (isoItemId != null && configsById.TryGetValue(isoItemId, out config))
            {
                return new OptionalResult<IsoItemConfig>(config);
            }

            return OptionalResult<IsoItemConfig>.None;
        }

        public List<IsoItemConfig> GetConfigsByCategory(IsoItemCategory category)
        {
            return configs.Where(config => config.Category == category).ToList();
        }

        public List<IsoItemConfig> GetConfigsByShopCategory(ShopCategory shopCategory)
        {
            return configs.Where(config => config.ShopCategory == shopCategory).ToList();
        }

        /// <summary>
        /// The shop items that the stars from previousStars (exclusive) to stars (inclusive)
        /// unlock: the items a player gets access to on reaching that many stars.
        /// </summary>
        public List<IsoItemConfig> GetShopConfigsInRange(int previousStars, int stars)
        {
            return configs
                .Where(config => config.ShopCategory != ShopCategory.None)
                .Where(config => config.Unlock.Stars > previousStars && config.Unlock.Stars <= stars)
                .ToList();
        }

        public int GetIsoItemCount(Func<IsoItemConfig, bool> predicate)
        {
            return configs.Count(predicate);
        }

        /// <summary>
        /// Whether the item belongs on the storage tab of the category; All holds every item, an
        /// unknown item is on no tab.
        /// </summary>
        public bool IsInStorageCategory(string isoItemId, ShopCategory category)
        {
            var config = GetConfig(isoItemId);
            if (!config.HasValue)
            {
                return false;
            }

            return category == ShopCategory.All || config.Value.ShopCategory == category;
        }
    }
}
