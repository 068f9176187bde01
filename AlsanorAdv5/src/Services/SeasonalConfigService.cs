using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The seasonal events. Init indexes each season's collection items by iso item id
    /// (CollectionItemDictionary, which the JSON leaves out).
    /// </summary>
    public class SeasonalConfigService
    {
        private List<SeasonalConfig> configs = new List<SeasonalConfig>();

        public void Init(List<SeasonalConfig> seasonalConfigs)
        {
            configs = seasonalConfigs != null ? seasonalConfigs.Where(config => config != null).ToList() : new List<SeasonalConfig>();
            foreach (var config in configs)
            {
                config.CollectionItemDictionary = new Dictionary<string, SeasonalConfig.CollectionItemConfig>();
                foreach (var item in config.CollectionItems ?? new SeasonalConfig.CollectionItemConfig[0])
                {
                    config.CollectionItemDictionary[item.IsoItemId] = item;
                }
            }
        }

        /// <summary>
        /// Null for an unknown season id.
        /// </summary>
        public SeasonalConfig GetConfig(string seasonalId)
        {
            return configs.FirstOrDefault(config => config.Id == seasonalId);
        }

        /// <summary>
        /// The season running at the time (start inclusive, end exclusive).
        /// </summary>
        public OptionalResult<SeasonalConfig> GetActiveConfig(DateTime utcNow)
        {
            return OptionalResult.Create(configs.FirstOrDefault(config => config.StartTime <= utcNow && utcNow < config.EndTime));
        }

        /// <summary>
        /// The season that starts next after the time.
        /// </summary>
        public OptionalResult<SeasonalConfig> GetNextConfig(DateTime utcNow)
        {
            return OptionalResult.Create(configs
                .Where(config => config.StartTime > utcNow)
                .OrderBy(config => config.StartTime)
                .FirstOrDefault());
        }

        /// <summary>
        /// The season whose collection (or centre piece) holds the item; nothing for items of no
        /// season.
        /// </summary>
        public OptionalResult<string> GetSeasonIdForIsoItem(string isoItemId)
        {
            var season = configs.FirstOrDefault(config =>
                (config.CollectionItemDictionary != null && config.CollectionItemDictionary.ContainsKey(isoItemId)) ||
                (config.CenterPiece != null && config.CenterPiece.Id == isoItemId));
            return season != null ? new OptionalResult<string>(season.Id) : OptionalResult<string>.None;
        }
    }
}
