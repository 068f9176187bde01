/*
 * Stores the active holiday sale and the ids of sales already finished. The ids are kept in a
 * plain list for JSON and in a GameStateList wrapper for the code. The wrapper is rebuilt after
 * deserialization and copied back before serialization, and the constructor also builds it, so a
 * new instance is usable without being deserialized.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class HolidaySalesState
    {
        [JsonProperty("active")]
        private HolidaySaleState activeSale;

        [JsonIgnore]
        public HolidaySaleState ActiveSale
        {
            get => activeSale;
            set {
                Core.Assert.InWriteMode();
                activeSale = value;
            }
        }

        [JsonProperty("previous")]
        private List<string> previousSales = new List<string>();

        [JsonIgnore]
        public GameStateList<string> PreviousSales { get; private set; }

        public HolidaySalesState()
        {
            OnDeserializedMethod(default(System.Runtime.Serialization.StreamingContext));
        }

        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            PreviousSales = new GameStateList<string>(previousSales);
        }

        [System.Runtime.Serialization.OnSerializing]
        internal void OnSerializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            previousSales = PreviousSales.ToList();
        }
    }
}
