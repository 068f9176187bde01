/*
 * Saved mailbox: a list of messages, a purchase multiplier, and a string-keyed map of notification
 * times. Json.NET reads and writes the private list and dictionary, while code works on the
 * GameState wrappers. The serialization hooks copy data between the two, and the constructor
 * builds the wrappers so they exist before any load.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class MailboxState
    {
        [JsonProperty("msgs")]
        private List<MailboxMessageState> messages = new List<MailboxMessageState>();
        [JsonIgnore]
        public GameStateList<MailboxMessageState> Messages { get; private set; }

        [DefaultValue(0), JsonProperty("pm")]
        private int purchaseDeltaMultiplier = 0;
        [JsonIgnore]
        public int PurchaseDeltaMultiplier { get { return purchaseDeltaMultiplier; } set { Assert.InWriteMode(); purchaseDeltaMultiplier = value; } }

        /// <summary>
        /// ItemConverterType applies UnixDateTimeConverter to each dictionary value, so every
        /// notification time is stored as a Unix timestamp.
        /// </summary>
        [JsonProperty("notified_shrubs", ItemConverterType = typeof(UnixDateTimeConverter))]
        private Dictionary<string, System.DateTime> notifiedShrubs = new Dictionary<string, System.DateTime>();

        [JsonIgnore]
        public GameStateDictionary<string, System.DateTime> NotifiedShrubs { get; private set; }

        public MailboxState()
        {
            OnDeserializedMethod(new System.Runtime.Serialization.StreamingContext());        
        }

        [System.Runtime.Serialization.OnSerializing]
        internal void OnSerializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            messages = Messages.ToList();
            notifiedShrubs = NotifiedShrubs.ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        [System.Runtime.Serialization.OnDeserialized]
        internal void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            Messages = new GameStateList<MailboxMessageState>(messages);
            NotifiedShrubs = new GameStateDictionary<string, System.DateTime>(notifiedShrubs);
        }
    }
}
