/*
 * Holds one drink's serialized state: its message data, its sender, the hearts collected for it
 * and the players who sent them. Public setters call Assert.InWriteMode, so changes must be made
 * where that check passes. Receivers is a GameStateList built over the serialized list, and it is
 * copied back into that list before each serialization.
 */
namespace Alsanor.Adv5.Services
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Newtonsoft.Json;
    using Alsanor.Adv5.Core;

    public class DrinkState
    {
        [JsonProperty("data")] private DrinkMessageData data;
        [JsonProperty("from")] private string senderId;

        [JsonProperty("hearts")] private int hearts;
        [JsonProperty("receivers")] private List<string> receivers = new List<string>();

        public DrinkState()
        {
            // Runs the deserialization hook so that a new instance has a Receivers wrapper even
            // when it is never deserialized.
            OnDeserializedMethod(default(StreamingContext));
        }

        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            this.Receivers = new GameStateList<string>(receivers);
        }

        [OnSerializing]
        internal void OnSerializingMethod(StreamingContext context)
        {
            receivers = Receivers.ToList();
        }
        
        [JsonIgnore]
        public DrinkMessageData Data
        {
            get => data;
            set
            {
                Assert.InWriteMode();
                data = value;
            }
        }

        [JsonIgnore]
        public string SenderId
        {
            get => senderId;
            set
            {
                Assert.InWriteMode();
                senderId = value;
            }
        }

        [JsonIgnore]
        public int Hearts
        {
            get => hearts;
            set
            {
                Assert.InWriteMode();
                hearts = value;
            }
        }

        [JsonIgnore]
        public GameStateList<string> Receivers { get; set; }
    }
}
