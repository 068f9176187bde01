using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Saved progress of the current seasonal set. Config is not saved: SeasonalStateService sets
    /// it from the seasonal config with the same id after loading.
    /// </summary>
    public class SeasonalState
    {
        [JsonProperty("id")]
        private string id;

        /// <summary>
        /// Points of the collection items that are finished on the island.
        /// </summary>
        [DefaultValue(0)]
        [JsonProperty("col")]
        private int collectedCurrency;

        /// <summary>
        /// Points of the collection items that are placed, finished or not; never below the
        /// collected points.
        /// </summary>
        [DefaultValue(0)]
        [JsonProperty("exp")]
        private int expectedCurrency;

        /// <summary>
        /// When the centre piece was handed out; MinValue while it has not been.
        /// </summary>
        [JsonConverter(typeof(UnixDateTimeConverter))]
        [JsonProperty("completed")]
        private DateTime collectionCompleted = DateTime.MinValue;

        /// <summary>
        /// When the popup first showed the season's notification; MinValue while it has not.
        /// </summary>
        [JsonConverter(typeof(UnixDateTimeConverter))]
        [JsonProperty("notified")]
        private DateTime notificationShown = DateTime.MinValue;

        /// <summary>
        /// Ids of the collection items finished this season; each counts once.
        /// </summary>
        [JsonProperty("items")]
        private List<string> collectedIsoItems = new List<string>();

        public SeasonalState()
        {
            OnDeserializedMethod(new StreamingContext());
        }

        [OnSerializing]
        void OnSerializingMethod(StreamingContext context)
        {
            collectedIsoItems = new List<string>(CollectedIsoItems);
        }

        [OnDeserialized]
        void OnDeserializedMethod(StreamingContext context)
        {
            CollectedIsoItems = new GameStateList<string>(collectedIsoItems ?? new List<string>());
        }

        [JsonIgnore]
        public SeasonalConfig Config { get; set; }

        [JsonIgnore]
        public GameStateList<string> CollectedIsoItems { get; private set; }

        [JsonIgnore]
        public string Id
        {
            get { return id; }
            set
            {
                Assert.InWriteMode();
                id = value;
            }
        }

        [JsonIgnore]
        public int CollectedCurrency
        {
            get { return collectedCurrency; }
            set
            {
                Assert.InWriteMode();
                collectedCurrency = value;
            }
        }

        [JsonIgnore]
        public int ExpectedCurrency
        {
            get { return expectedCurrency; }
            set
            {
                Assert.InWriteMode();
                expectedCurrency = value;
            }
        }

        [JsonIgnore]
        public DateTime CollectionCompleted
        {
            get { return collectionCompleted; }
            set
            {
                Assert.InWriteMode();
                collectionCompleted = value;
            }
        }

        [JsonIgnore]
        public DateTime NotificationShown
        {
            get { return notificationShown; }
            set
            {
                Assert.InWriteMode();
                notificationShown = value;
            }
        }

        /// <summary>
        /// Complete once the finished items give at least the points the season needs (Config set).
        /// </summary>
        public bool IsComplete()
        {
            return CollectedCurrency >= Config.CurrencyNeeded;
        }

        /// <summary>
        /// True once the player has had the season's reward: its centre piece was handed out
        /// (into the seasonal storage inbox) when the collection was complete.
        /// </summary>
        public bool HasReward()
        {
            return CollectionCompleted != default(DateTime);
        }
    }
}
