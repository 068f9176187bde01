using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Saved visit-friends state: shrubs the player placed on friends' islands, shrubs friends
    /// placed here, the shrub shop's daily counts and the loyalty stamps. The lookups are
    /// GameState wrappers, rebuilt after load and copied back before save.
    /// </summary>
    public class VisitFriendsState
    {
        /// <summary>
        /// Friend's user id to the shrub the player last placed on that friend's island.
        /// </summary>
        [JsonProperty("placed")]
        private Dictionary<string, IsoItemState> placedShrubs = new Dictionary<string, IsoItemState>();

        /// <summary>
        /// Friend's user id to the shrub that friend last placed here; null once it is cleaned up.
        /// </summary>
        [JsonProperty("visitors")]
        private Dictionary<string, IsoItemState> visitors = new Dictionary<string, IsoItemState>();

        /// <summary>
        /// Shrub id to the number placed since the shop's last refill.
        /// </summary>
        [JsonProperty("counts")]
        private Dictionary<string, int> shrubPlacementCounts = new Dictionary<string, int>();

        [DefaultValue(0)]
        [JsonProperty("loyalty")]
        private int loyaltyProgress;

        [DefaultValue(false)]
        [JsonProperty("free_placed")]
        private bool placedFreeShrub;

        [JsonConverter(typeof(UnixDateTimeConverter))]
        [JsonProperty("free_received")]
        private DateTime lastShrubReceivedTime = DateTime.MinValue;

        /// <summary>
        /// Start of the current shop period; counts reset once the refill time has passed.
        /// </summary>
        [JsonConverter(typeof(UnixDateTimeConverter))]
        [JsonProperty("refill")]
        private DateTime lastShopRefillTime = DateTime.MinValue;

        /// <summary>
        /// When the player last saw the new-shrub tooltip; a seasonal shrub is new again when its
        /// season window does not hold this time.
        /// </summary>
        [JsonConverter(typeof(UnixDateTimeConverter))]
        [JsonProperty("tt_new")]
        private DateTime newShrubTooltipSeenTime = DateTime.MinValue;

        [DefaultValue(false)]
        [JsonProperty("tt_refill")]
        private bool shopReplenishedTooltipSeen;

        public VisitFriendsState()
        {
            OnDeserializedMethod(new StreamingContext());
        }

        [OnSerializing]
        void OnSerializingMethod(StreamingContext context)
        {
            placedShrubs = new Dictionary<string, IsoItemState>(PlacedShrubsLookup);
            visitors = new Dictionary<string, IsoItemState>(VisitorsLookup);
            shrubPlacementCounts = new Dictionary<string, int>(ShrubPlacementCountLookup);
        }

        [OnDeserialized]
        void OnDeserializedMethod(StreamingContext context)
        {
            PlacedShrubsLookup = new GameStateDictionary<string, IsoItemState>(placedShrubs ?? new Dictionary<string, IsoItemState>());
            VisitorsLookup = new GameStateDictionary<string, IsoItemState>(visitors ?? new Dictionary<string, IsoItemState>());
            ShrubPlacementCountLookup = new GameStateDictionary<string, int>(shrubPlacementCounts ?? new Dictionary<string, int>());
        }

        [JsonIgnore]
        public GameStateDictionary<string, IsoItemState> PlacedShrubsLookup { get; private set; }

        [JsonIgnore]
        public GameStateDictionary<string, IsoItemState> VisitorsLookup { get; private set; }

        [JsonIgnore]
        public GameStateDictionary<string, int> ShrubPlacementCountLookup { get; private set; }

        [JsonIgnore]
        public int LoyaltyProgress
        {
            get { return loyaltyProgress; }
            set
            {
                Assert.InWriteMode();
                loyaltyProgress = value;
            }
        }

        [JsonIgnore]
        public bool PlacedFreeShrub
        {
            get { return placedFreeShrub; }
            set
            {
                Assert.InWriteMode();
                placedFreeShrub = value;
            }
        }

        [JsonIgnore]
        public DateTime LastShrubReceivedTime
        {
            get { return lastShrubReceivedTime; }
            set
            {
                Assert.InWriteMode();
                lastShrubReceivedTime = value;
            }
        }

        [JsonIgnore]
        public DateTime LastShopRefillTime
        {
            get { return lastShopRefillTime; }
            set
            {
                Assert.InWriteMode();
                lastShopRefillTime = value;
            }
        }

        [JsonIgnore]
        public DateTime NewShrubTooltipSeenTime
        {
            get { return newShrubTooltipSeenTime; }
            set
            {
                Assert.InWriteMode();
                newShrubTooltipSeenTime = value;
            }
        }

        [JsonIgnore]
        public bool ShopReplenishedTooltipSeen
        {
            get { return shopReplenishedTooltipSeen; }
            set
            {
                Assert.InWriteMode();
                shopReplenishedTooltipSeen = value;
            }
        }
    }
}
