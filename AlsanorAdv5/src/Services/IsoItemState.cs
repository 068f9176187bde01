using System;
using Alsanor.Adv5.Core;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// One item on the island: its config id, level and place, its upgrade and cooldown timers,
    /// the last coin collection, and flowers that migrations granted on top of its levels.
    /// Config, GroundTileConfig, TempPosition and IsFromStorageInbox only live while the game runs:
    /// the configs are looked up again after loading (IsoItemStateHelper.AssignConfigs).
    /// </summary>
    public class IsoItemState
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("lvl")]
        public int Level { get; set; }

        [JsonProperty("pos")]
        public IntVector Origin { get; set; }

        [JsonProperty("dots")]
        public int LevelDotProgress { get; set; }

        /// <summary>
        /// A landmark's progress bar toward its next dot.
        /// </summary>
        [JsonProperty("bar")]
        public int LevelBarProgress { get; set; }

        [JsonProperty("upgrading")]
        public bool IsUpgradeInProgress { get; set; }

        [JsonProperty("upgrade_fin")]
        public DateTime LastUpgradeFinished { get; set; } = DateTime.MinValue;

        [JsonProperty("cd_fin")]
        public DateTime LastCooldownFinished { get; set; } = DateTime.MinValue;

        [JsonProperty("coins")]
        public DateTime LastCoinsCollect { get; set; } = DateTime.MinValue;

        [JsonProperty("placed")]
        public DateTime PlacedTime { get; set; } = DateTime.MinValue;

        [JsonProperty("base_flowers")]
        public int BaseFlowers { get; set; }

        [JsonProperty("ad")]
        public LandmarkVideoAdState VideoAdState { get; set; }

        /// <summary>
        /// The friend who planted the item (a shrub gifted on a visit), else empty.
        /// </summary>
        [JsonProperty("sender", NullValueHandling = NullValueHandling.Ignore)]
        public string SenderId { get; set; }

        /// <summary>
        /// False for a gifted shrub the player has not looked at yet.
        /// </summary>
        [JsonProperty("shrub_seen")]
        public bool wasSchrubSeen = true;

        [JsonIgnore]
        public IsoItemConfig Config { get; set; }

        [JsonIgnore]
        public IsoItemConfig GroundTileConfig { get; set; }

        /// <summary>
        /// Where the item is while the player drags it, before the move is confirmed.
        /// </summary>
        [JsonIgnore]
        public IntVector TempPosition { get; set; }

        /// <summary>
        /// Set while the item's celebration (finished construction, hatched bird) plays.
        /// </summary>
        [JsonIgnore]
        public bool IsCelebrationInProgress { get; set; }

        /// <summary>
        /// Set while an item taken from the storage inbox is being placed; such items are placed
        /// finished.
        /// </summary>
        [JsonIgnore]
        public bool IsFromStorageInbox { get; set; }
    }
}
