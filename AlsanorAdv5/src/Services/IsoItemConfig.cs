using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Alsanor.Adv5.Landmark;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// One item that can stand on the island: what it costs, which shop tab and category it has,
    /// how many tiles it takes, and per level the flowers it gives and its upgrade. Level 0 is the
    /// construction site, so a building's first real level is LevelConfigs[1].
    /// </summary>
    public class IsoItemConfig
    {
        [JsonProperty("id")]
        public string Id;

        [JsonProperty("category")]
        public IsoItemCategory Category;

        [JsonProperty("shop_category")]
        public ShopCategory ShopCategory = ShopCategory.None;

        /// <summary>
        /// Edge length in tiles; items are square.
        /// </summary>
        [JsonProperty("size")]
        public int Size = 1;

        [JsonProperty("sorting_order")]
        public int SortingOrderOverride;

        [JsonProperty("cost")]
        public CostConfig Cost = CostConfig.Empty;

        [JsonProperty("unlock")]
        public UnlockConfig Unlock = new UnlockConfig();

        [JsonProperty("levels")]
        public List<LevelConfig> LevelConfigs = new List<LevelConfig>();

        [JsonProperty("behaviour")]
        public IsoItemBehaviourConfig Behaviour = new IsoItemBehaviourConfig();

        /// <summary>
        /// Coins the item produces over time; items that produce none have a zero rate.
        /// </summary>
        [JsonProperty("coins")]
        public CoinsConfig Coins = new CoinsConfig();

        /// <summary>
        /// The id of the ground tile item drawn under this item.
        /// </summary>
        [JsonProperty("ground_tile")]
        public string GroundTileId;

        [JsonProperty("asset_bundle")]
        public string AssetBundleNameOverride;

        /// <summary>
        /// Only shrubs have it (null otherwise).
        /// </summary>
        [JsonProperty("shrub")]
        public ShrubConfig Shrub;

        /// <summary>
        /// Only landmarks have it (null otherwise).
        /// </summary>
        [JsonProperty("landmark")]
        public LandmarkConfig Landmark;

        /// <summary>
        /// Sprite animation of the item, null for still items.
        /// </summary>
        [JsonProperty("animation")]
        public AnimationConfig Animation;

        public override string ToString()
        {
            return string.Format("IsoItemConfig {0} ({1})", Id, Category);
        }

        public class UnlockConfig
        {
            /// <summary>
            /// Stars the player needs before the shop offers the item.
            /// </summary>
            [JsonProperty("stars")]
            public int Stars;

            [JsonProperty("flowers")]
            public int Flowers;

            [JsonProperty("chapter")]
            public int Chapter;

            /// <summary>
            /// Another item that must stand on the island first; empty when there is none.
            /// </summary>
            [JsonProperty("iso_item")]
            public string IsoItemId;
        }

        public class LevelConfig
        {
            [JsonProperty("flowers")]
            public int Flowers;

            [JsonProperty("dots")]
            public List<DotConfig> Dots;

            [JsonProperty("upgrade")]
            public UpgradeConfig Upgrade = new UpgradeConfig();

            [JsonProperty("materials")]
            public List<RequiredMaterialConfig> RequiredMaterials = new List<RequiredMaterialConfig>();
        }

        public class DotConfig
        {
            [JsonProperty("flowers")]
            public int Flowers;
        }

        public class UpgradeConfig
        {
            /// <summary>
            /// Seconds the upgrade to the next level takes; 0 finishes at once.
            /// </summary>
            [JsonProperty("duration")]
            public int Duration;

            [JsonProperty("cost")]
            public CostConfig Cost = CostConfig.Empty;
        }

        public class CoinsConfig
        {
            /// <summary>
            /// Coins produced per second.
            /// </summary>
            [JsonProperty("fill_rate")]
            public float FillRate;

            /// <summary>
            /// The most coins the item holds before they are collected.
            /// </summary>
            [JsonProperty("max")]
            public int Max;
        }

        public class ShrubConfig
        {
            [JsonProperty("shop_category")]
            public ShrubShopCategory ShopCategory = ShrubShopCategory.Normal;

            [JsonProperty("seasonal_start")]
            [JsonConverter(typeof(UnixDateTimeConverter))]
            public DateTime SeasonalStartTime;

            [JsonProperty("seasonal_end")]
            [JsonConverter(typeof(UnixDateTimeConverter))]
            public DateTime SeasonalEndTime;

            /// <summary>
            /// A free shrub costs nothing until the player has placed one free shrub.
            /// </summary>
            [JsonProperty("free")]
            public bool IsFreeShrub;

            /// <summary>
            /// How many of this shrub a player may place a day.
            /// </summary>
            [JsonProperty("daily_cap")]
            public int DailyCap;
        }

        public class LandmarkConfig
        {
            [JsonProperty("dots")]
            public DotsConfig Dots = new DotsConfig();
        }

        public class DotsConfig
        {
            [JsonProperty("flowers_per_dot")]
            public int FlowersPerDot;

            /// <summary>
            /// Dots to fill on each level; a level beyond the list has none.
            /// </summary>
            [JsonProperty("per_level")]
            public int[] PerLevel = new int[0];

            public int GetDotsPerLevel(int level)
            {
                return level >= 0 && level < PerLevel.Length ? PerLevel[level] : 0;
            }

            /// <summary>
            /// Every dot fills BarsPerDot bars, and the level's last step takes BarsPerDot more,
            /// as the aviary counts it.
            /// </summary>
            public int GetBarsPerLevel(int level)
            {
                return GetDotsPerLevel(level) * LandmarkConstants.BarsPerDot + LandmarkConstants.BarsPerDot;
            }
        }

        public class AnimationConfig
        {
            [JsonProperty("fps")]
            public int Fps = 12;

            [JsonProperty("type")]
            public IsoItemAnimationType Type;

            /// <summary>
            /// Pause between two runs of the animation.
            /// </summary>
            [JsonProperty("pause")]
            public int PauseInSeconds;
        }
    }
}
