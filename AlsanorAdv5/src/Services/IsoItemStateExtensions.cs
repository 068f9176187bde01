/*
 * Extension methods read and change an IsoItemState through its Config and per-level table: coins
 * generated since the last collection, flower totals, level config lookups, filters over item
 * collections, landmark bark state, and upgrade and cooldown timers. Timers are stored as absolute
 * end times. StartUpgradeTimer sets LastUpgradeFinished and the in-progress flag, progress is
 * measured against a caller-supplied now and the current level's duration, and FinishUpgrade
 * clears both and raises Level. Cooldown works the same way through LastCooldownFinished. Many
 * lookups index LevelConfigs by Level, so Level must lie inside that table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Landmark;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public static class IsoItemStateExtensions
    {
        /// <summary>
        /// Level 0 yields zero coins. Otherwise coins are floor(FillRate × seconds since
        /// LastCoinsCollect), capped at Coins.Max. For example, FillRate 0.5 and 100 s give
        /// floor(50) = 50, which Max 40 caps to 40. A from earlier than LastCoinsCollect makes the
        /// elapsed time negative, and Mathf.Min does not raise that to zero.
        /// </summary>
        public static CostConfig GetCurrentGeneratedCoins(this IsoItemState isoItem, DateTime from)
        {

            if (isoItem.Level == 0)
            {
                return new CostConfig()
                {
                    CurrencyType = CurrencyType.Coins,
                    Amount = 0
                };
            }

            var timeSinceLastCollection = (float) (@from - isoItem.LastCoinsCollect).TotalSeconds;
            var fillRateSinceLastCollection =
                (float) Math.Floor(isoItem.Config.Coins.FillRate * timeSinceLastCollection);
            var coins = (int) Mathf.Min(fillRateSinceLastCollection, isoItem.Config.Coins.Max);

            return new CostConfig()
            {
                CurrencyType = CurrencyType.Coins,
                Amount = coins
            };
        }

        public static bool HasGeneratedEnoughCoins(this IsoItemState isoItem, DateTime from)
        {
            // The threshold is 30% of Max, so with Max 40 at least 12 coins are needed. Level 0 is
            // excluded before the coin lookup runs.
            return isoItem.Level > 0 && isoItem.GetCurrentGeneratedCoins(from).Amount >= isoItem.Config.Coins.Max * 0.3f;
        }
        
        public static bool CanBeGoldified(this IsoItemState isoItem)
        {
            // This is true only at exactly the displayed maximum level, not above it.
            return isoItem.Level == isoItem.Config.MaxDisplayedLevel();
        }

        public static bool HasReachedMaxLevel(this IsoItemState isoItem, int levelOffset = 0)
        {
            return isoItem.HasReachedMaxLevel(isoItem.Config, levelOffset);
        }
        
        public static bool HasReachedMaxLevel(this IsoItemState isoItem, IsoItemConfig config, int levelOffset = 0)
        {
            // levelOffset lets a caller test a future level. FinishUpgrade passes 1 before
            // incrementing Level, to learn whether the upgrade being finished is the last one.
            return isoItem.Level + levelOffset >= config.MaxLevel();
        }

        /// <summary>
        /// The sum has three parts: the current level's table entry (skipped if Level is past the
        /// table), landmark dot flowers while below max level, and base flowers. During an upgrade
        /// the newest dot is left out. For example, LevelDotProgress 3 with an upgrade running and
        /// FlowersPerDot 5 adds 2 × 5 = 10.
        /// </summary>
        public static int GetFlowers(this IsoItemState isoItem, IsoItemConfig config, bool includeBaseFlowers = true)
        {
            var flowers = 0;

            if (config.LevelConfigs.Count > isoItem.Level)
            {
                flowers += config.LevelConfigs[isoItem.Level].Flowers;
            }

            if (config.Landmark != null && !isoItem.HasReachedMaxLevel(config) && isoItem.LevelDotProgress > 0)
            {
                var dotProgress = !isoItem.IsUpgradeInProgress ? isoItem.LevelDotProgress : isoItem.LevelDotProgress - 1;
                flowers += dotProgress * config.Landmark.Dots.FlowersPerDot;
            }

            if (includeBaseFlowers)
            {
                flowers += isoItem.BaseFlowers;
            }

            return flowers;
        }
        
        public static int GetFlowers(this IsoItemState isoItem, bool includeBaseFlowers = true)
        {
            return isoItem.GetFlowers(isoItem.Config, includeBaseFlowers);
        }

        public static int AssetBundleLevel(this IsoItemState isoItem)
        {
            // Level 0 is clamped up to 1, so unbuilt items use the level-1 bundle. A null Config
            // falls back to 1.
            return isoItem.Config != null ? Mathf.Clamp(isoItem.Level, 1, isoItem.Config.MaxLevel()) : 1;
        }

        public static int NextAssetBundleLevel(this IsoItemState isoItem)
        {
            // At max level this returns the max again rather than a level past it. Unlike
            // AssetBundleLevel, Config is not null-checked.
            return Mathf.Clamp(isoItem.Level + 1, 1, isoItem.Config.MaxLevel());
        }

        public static IsoItemConfig.LevelConfig CurrentLevelConfig(this IsoItemState isoItem)
        {
            return isoItem.Config.LevelConfigs[isoItem.Level];
        }
        
        public static IsoItemConfig.LevelConfig LastLevelConfig(this IsoItemState isoItem)
        {
            // This requires Level ≥ 1, otherwise the index is -1.
            return isoItem.Config.LevelConfigs[isoItem.Level - 1];
        }
        
        public static IsoItemConfig.LevelConfig NextLevelConfig(this IsoItemState isoItem)
        {
            // This requires a table entry at Level + 1, which may not hold at max level.
            return isoItem.Config.LevelConfigs[isoItem.Level + 1];
        }

        public static bool NeedsInitialConstruction(this IsoItemState isoItem)
        {
            // It is true for a level-0 building whose first upgrade has not been started.
            return isoItem.Config.Category == IsoItemCategory.Building && 
                   isoItem.Level == 0 && 
                   !isoItem.IsUpgradeInProgress;
        }
        
        public static bool UsesConstruction(this IsoItemState isoItem)
        {
            return isoItem.Config.Category == IsoItemCategory.Building ||
                   isoItem.Config.Category == IsoItemCategory.Decoration ||
                   isoItem.Config.Category == IsoItemCategory.Landmark;
        }
        
        public static DooberResource GetFlowersRemovedIfSold(this IsoItemState isoItem)
        {
            // The negated value covers only the current level's table flowers; base and dot
            // flowers from GetFlowers are not included.
            return new DooberResource()
            {
                Type = ResourceType.Flower,
                Amount = isoItem.CurrentLevelConfig().Flowers * -1
            };
        }
        
        public static bool IsStorable(this IsoItemState isoItem)
        {
            return isoItem.Config.IsStorable() && !isoItem.IsUpgradeInProgress;
        }

        public static bool IsAviary(this IsoItemState isoItemState)
        {
            return isoItemState.Id == LandmarkConstants.AviaryId;
        }

        public static DateTime PlacedTime(this IsoItemState isoItem)
        {
            // Extension methods can be invoked on a null reference, so a missing item yields
            // DateTime.MinValue instead of throwing.
            return isoItem == null ? DateTime.MinValue : isoItem.PlacedTime;
        }
        
        public static IEnumerable<IsoItemState> FindWithCategory(this IEnumerable<IsoItemState> isoItems, IsoItemCategory category)
        {
            return isoItems.Where(o => o.Config.Category == category);
        }
        
        public static IEnumerable<IsoItemState> FindWithCategories(this IEnumerable<IsoItemState> isoItems, params IsoItemCategory[] categories)
        {
            return isoItems.Where(o => categories.Contains(o.Config.Category));
        }
        
        public static IEnumerable<IsoItemState> FindWithShopCategory(this IEnumerable<IsoItemState> isoItems, ShopCategory category)
        {
            return isoItems.Where(o => o.Config.ShopCategory == category);
        }

        public static IEnumerable<IsoItemState> FindWithConfigId(this IEnumerable<IsoItemState> isoItems, string configId)
        {
            return isoItems.Where(o => o.Config.Id == configId);
        }

        /// <summary>
        /// The first item of that config id, or null when there is none.
        /// </summary>
        public static IsoItemState FirstOrDefaultWithConfigId(this IEnumerable<IsoItemState> isoItems, string configId)
        {
            // Unlike the other finders, this one skips items whose Config is null.
            return isoItems.FirstOrDefault(o => o.Config != null && o.Config.Id == configId);
        }

        public static OptionalResult<IsoItemState> FindUniqueItemWithConfigId(this IEnumerable<IsoItemState> isoItems, string configId)
        {
            // The first match is taken without checking whether other items share the config id.
            var pick = isoItems.FirstOrDefault(o => o.Config.Id == configId);
            return OptionalResult.Create(pick);
        }
        
        public static IEnumerable<IsoItemState> FindUnderConstruction(this IEnumerable<IsoItemState> isoItems, DateTime now)
        {
            // Items already at full progress are left to FindReadyToBeFinished, so the two sets do
            // not overlap.
            return isoItems.Where(o => o.IsUpgradeInProgress && !o.HasReachedMaxLevel() && !o.IsUpgradeReadyToBeFinished(now));
        }

        public static IEnumerable<IsoItemState> FindReadyToBeFinished(this IEnumerable<IsoItemState> isoItems, DateTime now)
        {
            return isoItems.Where(o => o.IsUpgradeReadyToBeFinished(now));
        }

        public static IEnumerable<IsoItemState> FindUnlockableRegions(this IEnumerable<IsoItemState> isoItems, RegionConfigService regionConfigService)
        {
            return isoItems.Where(o =>
            {
                // The region is looked up by the item's Origin. A missing region config excludes
                // the item, as do subregions and the "unlocked_region" config id.
                var region = regionConfigService.ConfigAt(o.Origin);
                return o.Config.Category == IsoItemCategory.Region && 
                       o.Config.Id != "unlocked_region" && 
                       region != null &&
                       !region.IsSubregion();

            });
        }

        public static bool AllRegionsUnlocked(this IEnumerable<IsoItemState> isoItems)
        {
            // The result is true when no item has Id "300", including for an empty collection.
            return isoItems.All(i => i.Id != "300");
        }
        
        /// <summary>
        /// Checks run in order. A non-landmark, an upgrading item or one at max level gets None.
        /// Not cooling down gives RenovationAvailable. Cooling with no ad watched gives
        /// VideoAdsAvailable, Watched gives ExtraShift, and any other ad state gives CoolingDown.
        /// </summary>
        public static BarkState GetBarkState(this IsoItemState isoItem, DateTime now)
        {
            if(isoItem.Config.Category != IsoItemCategory.Landmark || isoItem.IsUpgradeInProgress || isoItem.HasReachedMaxLevel())
            {
                return BarkState.None;
            }
            else if (!isoItem.IsCoolingDown(now))
            {
                return BarkState.RenovationAvailable;
            }
            else if (isoItem.VideoAdState == LandmarkVideoAdState.None)
            {
                return BarkState.VideoAdsAvailable;
            }
            else if (isoItem.VideoAdState == LandmarkVideoAdState.Watched)
            {
                return BarkState.ExtraShift;
            }
            else
            {
                return BarkState.CoolingDown;
            }
        }

        public static bool IsCoolingDown(this IsoItemState isoItem, DateTime now)
        {
            // An unset LastCooldownFinished (MinValue) is never later than now, so it counts as
            // not cooling down.
            return isoItem.LastCooldownFinished > now;
        }
        
        public static void StartUpgradeTimer(this IsoItemState isoItem, DateTime upgradeFinishedTime)
        {
            isoItem.IsUpgradeInProgress = true;
            isoItem.LastUpgradeFinished = upgradeFinishedTime;
        }

        public static void StartCooldownTimer(this IsoItemState isoItem, DateTime cooldownFinishedTime)
        {
            isoItem.LastCooldownFinished = cooldownFinishedTime;
        }
        
        /// <summary>
        /// Progress is 1 − remaining/duration, with remaining clamped at 0, so a finished timer
        /// gives exactly 1. For example, duration 100 with 25 s left gives 0.75. A duration of zero
        /// or less counts as complete, which avoids dividing by zero.
        /// </summary>
        public static float GetCurrentUpgradeProgress(this IsoItemState isoItem, DateTime now)
        {
            var duration = isoItem.GetUpgradeDuration();
            if (duration <= 0f)
            {
                return 1f;
            }
            var secondsLeft = (float) isoItem.GetCurrentUpgradeProgressAsTimeSpan(now).TotalSeconds;
            return (1 - (Mathf.Max(secondsLeft, 0) / duration));
        }

        public static bool IsUpgradeReadyToBeFinished(this IsoItemState isoItem, DateTime now)
        {
            // The in-progress flag is checked first, because an idle item's cleared end time
            // (MinValue) would otherwise read as complete.
            return isoItem.IsUpgradeInProgress &&
                   isoItem.GetCurrentUpgradeProgress(now) >= 1f;
        }
        
        public static void FinishUpgrade(this IsoItemState isoItem, DateTime upgradeFinishedTime)
        {
            // && binds tighter than ||, so this covers a level-0 building or a landmark one level
            // below max. Both checks use Level before the increment below.
            var isNonGenerators = isoItem.Config.Category == IsoItemCategory.Building &&
                                  isoItem.Level == 0 ||
                                  isoItem.Config.Category == IsoItemCategory.Landmark &&
                                  isoItem.HasReachedMaxLevel(1);
            
            if (isNonGenerators) 
            {
                //for buildings and completing last landmark upgrade, LastCoinsCollect use the upgradeFinishedTime
                isoItem.LastCoinsCollect = upgradeFinishedTime;
            }
            
            isoItem.IsUpgradeInProgress = false;
            isoItem.Level += 1;
            // Resetting to MinValue marks that no upgrade timer is running.
            isoItem.LastUpgradeFinished = DateTime.MinValue;
        }

        public static TimeSpan GetCurrentUpgradeProgressAsTimeSpan(this IsoItemState isoItem, DateTime now)
        {
            // The span is positive while the upgrade runs and negative once its end time has
            // passed.
            return isoItem.LastUpgradeFinished - now;
        }

        public static int GetUpgradeDuration(this IsoItemState isoItem)
        {
            // The duration comes from the current level's entry, meaning the upgrade that leads
            // out of this level.
            return isoItem.Config.LevelConfigs[isoItem.Level].Upgrade.Duration;
        }
        
        public static TimeSpan GetUpgradeDurationAsTimeSpan(this IsoItemState isoItem)
        {
            return TimeSpan.FromSeconds(isoItem.Config.LevelConfigs[isoItem.Level].Upgrade.Duration);
        }

        public static TimeSpan GetCurrentCooldownProgressAsTimeSpan(this IsoItemState isoItem, DateTime now)
        {
            return isoItem.LastCooldownFinished - now;
        }

        public static bool IsInstantUpgrade(this IsoItemState isoItem)
        {
            var duration = isoItem.GetUpgradeDuration();
            // Landmarks are never treated as instant, even with a zero duration.
            return duration == 0 && !(isoItem.Config.Category == IsoItemCategory.Landmark);
        }
    }
}
