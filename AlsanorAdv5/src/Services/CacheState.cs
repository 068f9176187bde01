using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Progress figures kept for notifications and badges: iso items unlocked but not yet looked
    /// at, tip shop items unlocked, scenes played, unseen clues, the last mastered scene, seen shop
    /// items, mastered volumes. The lists are wrapped like the other states' lists: the wrappers
    /// are the live data and are copied back into the serialised fields before each save.
    /// </summary>
    public class CacheState
    {
        [JsonProperty("unlocked_items")]
        private System.Collections.Generic.List<string> unlockedIsoItems = new System.Collections.Generic.List<string>();

        [JsonProperty("unlocked_tipshop_items")]
        private System.Collections.Generic.List<int> unlockedTipShopItems = new System.Collections.Generic.List<int>();

        [JsonProperty("volumes_mastered")]
        private System.Collections.Generic.List<int> volumesMastered = new System.Collections.Generic.List<int>();

        [JsonIgnore]
        public GameStateList<string> UnlockedIsoItems { get; private set; }

        [JsonIgnore]
        public GameStateList<int> UnlockedTipShopItems { get; private set; }

        [JsonIgnore]
        public GameStateList<int> VolumesMastered { get; private set; }

        [JsonProperty("scenes_played")]
        public int TotalScenesPlayed { get; set; }

        [JsonProperty("unseen_clues")]
        public int UnseenClues { get; set; }

        [JsonProperty("last_mastered")]
        public string LastMasteredScene { get; set; } = string.Empty;

        /// <summary>
        /// -1 until the shop's decorations were first marked seen.
        /// </summary>
        [JsonProperty("seen_items")]
        public int SeenItems { get; set; } = -1;

        [JsonProperty("anniversary_popup")]
        public DateTime LastAnniversaryPopup { get; set; } = DateTime.MinValue;

        public CacheState()
        {
            OnDeserializedMethod(default(StreamingContext));
        }

        [OnDeserialized]
        private void OnDeserializedMethod(StreamingContext context)
        {
            UnlockedIsoItems = new GameStateList<string>(unlockedIsoItems);
            UnlockedTipShopItems = new GameStateList<int>(unlockedTipShopItems);
            VolumesMastered = new GameStateList<int>(volumesMastered);
        }

        [OnSerializing]
        private void OnSerializingMethod(StreamingContext context)
        {
            unlockedIsoItems = UnlockedIsoItems.ToList();
            unlockedTipShopItems = UnlockedTipShopItems.ToList();
            volumesMastered = VolumesMastered.ToList();
        }
    }
}
