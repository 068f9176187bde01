/*
 * Holds the saved purchase history and the last used currency. History is a GameStateList built
 * over the plain history list. The constructor builds it so a new object has one, OnDeserialized
 * rebuilds it after loading, and OnSerializing copies History back into the plain list so the JSON
 * holds its current entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Saved purchases, pending and completed, in the order they started, and the currency the
    /// player paid with last.
    /// </summary>
    public class PaymentState
    {
        [JsonProperty("history")]
        private List<PaymentHistoryState> history = new List<PaymentHistoryState>();

        [JsonProperty("currency")]
        private string lastUsedCurrencyCode;

        public PaymentState()
        {
            OnDeserializedMethod(new StreamingContext());
        }

        [OnSerializing]
        void OnSerializingMethod(StreamingContext context)
        {
            history = new List<PaymentHistoryState>(History);
        }

        [OnDeserialized]
        void OnDeserializedMethod(StreamingContext context)
        {
            // A history key holding JSON null leaves the field null, and this falls back to an
            // empty list in that case.
            History = new GameStateList<PaymentHistoryState>(history ?? new List<PaymentHistoryState>());
        }

        [JsonIgnore]
        public GameStateList<PaymentHistoryState> History { get; private set; }

        [JsonIgnore]
        public string LastUsedCurrencyCode
        {
            get { return lastUsedCurrencyCode; }
            set
            {
                Assert.InWriteMode();
                lastUsedCurrencyCode = value;
            }
        }
    }
}
