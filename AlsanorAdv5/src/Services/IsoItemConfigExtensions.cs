/*
 * Extension helpers over iso item configs for asset naming, level limits, flower totals, landmark
 * dialogue assets and shrub shop rules. Asset bundle names build on the asset file name, and the
 * shrub checks combine shop visibility, taken from the scheduler clock, with each shrub's seasonal
 * window.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public static class IsoItemConfigExtensions
    {
        public static string AssetFileName(this IsoItemConfig config, int level)
        {
            // A non-empty override replaces the generated name for every level.
            if (!string.IsNullOrEmpty(config.AssetBundleNameOverride))
            {
                return string.Format(config.AssetBundleNameOverride);
            }

            // Only buildings and landmarks get per-level assets, e.g. id 7 at level 2 gives
            // iso-7-level-2; other categories share one asset named after the lowercased category.
            if (config.Category == IsoItemCategory.Building || config.Category == IsoItemCategory.Landmark)
            {
                return string.Format("iso-{0}-level-{1}", config.Id, level);
            }

            return string.Format("iso-{0}", config.Category.ToString().ToLower());
        }

        public static string AssetBundleName(this IsoItemConfig config, int level)
        {
            var iso_asset_name = config.AssetFileName(level);
            return string.Format("iso_items/{0}", iso_asset_name);
        }

        public static int MaxLevel(this IsoItemConfig config)
        {
            // With no level configs the item counts as having one level; otherwise the top level
            // is Count - 1, e.g. three entries give 2.
            if (config.LevelConfigs.Count == 0)
            {
                return 1;
            }

            return config.LevelConfigs.Count - 1;
        }

        public static int MaxDisplayedLevel(this IsoItemConfig config)
        {
            if (config.LevelConfigs.Count == 0)
            {
                return 1;
            }

            // Buildings show one level fewer than MaxLevel.
            if (config.Category == IsoItemCategory.Building)
            {
                return config.MaxLevel() - 1;
            }

            return config.MaxLevel();
        }

        public static int GetFlowersAddedOnConstruction(this IsoItemConfig config)
        {
            // Reads index 1, so LevelConfigs must hold at least two entries.
            return config.LevelConfigs[1].Flowers;
        }

        public static int GetFlowersIncludingDots(this IsoItemConfig.LevelConfig level)
        {
            var result = level.Flowers;
            // Dots may be null, in which case only the level's own flowers count.
            if (level.Dots != null )
            { 
                foreach (var dotConfig in level.Dots)
                {
                    result += dotConfig.Flowers;
                }
            }

            return result;
        }

        public static string LandmarkDialogueSetId(this IsoItemConfig config)
        {
            return "jj-landmarks";
        }

        public static string LandmarkDialogueAssetName(this IsoItemConfig config)
        {
            return string.Format("{0}-{1}.json", config.LandmarkDialogueSetId(), config.Id);
        }

        public static bool HasIsoItemUnlockRequirement(this IsoItemConfig config)
        {
            return !string.IsNullOrEmpty(config.Unlock.IsoItemId);
        }

        public static bool IsVisibleInShop(this IsoItemConfig.ShrubConfig config, IScheduler scheduler)
        {
            // && binds tighter than ||, so Normal shrubs are always visible and Seasonal ones only
            // while UtcNow lies inside the inclusive start-to-end window.
            return config.ShopCategory == ShrubShopCategory.Normal
                   || config.ShopCategory == ShrubShopCategory.Seasonal
                   && scheduler.UtcNow <= config.SeasonalEndTime
                   && scheduler.UtcNow >= config.SeasonalStartTime;
        }

        public static bool IsStorable(this IsoItemConfig config)
        {
            return config.Category == IsoItemCategory.Decoration;
        }

        public static bool IsSeasonalShrub(this IsoItemConfig.ShrubConfig config)
        {
            // Both dates must differ from the default DateTime for a shrub to count as seasonal.
            return config.SeasonalStartTime != default(System.DateTime) &&
                   config.SeasonalEndTime != default(System.DateTime);
        }

        public static bool IsNewlyAvailableShrub(this IsoItemConfig isoItemConfig, IScheduler scheduler,
                                                 System.DateTime lastNotifiedAt)
        {
            if (isoItemConfig.Shrub == null)
            {
                return false;
            }

            // True when the shrub is visible now and the last notification time falls outside its
            // seasonal window.
            return isoItemConfig.Shrub.IsVisibleInShop(scheduler)
                   && !(lastNotifiedAt >= isoItemConfig.Shrub.SeasonalStartTime &&
                        lastNotifiedAt <= isoItemConfig.Shrub.SeasonalEndTime);
        }

        public static CostConfig GetShrubCost(this IsoItemConfig config, VisitFriendsState visitFriendsState)
        {
            if (config.Shrub == null)
            {
                return CostConfig.Empty;
            }

            // A free shrub costs nothing until the free placement has been used; after that, like
            // every other shrub, it costs config.Cost.
            return visitFriendsState.PlacedFreeShrub || !config.Shrub.IsFreeShrub ? config.Cost : CostConfig.Empty;
        }
    }
}
