using System.Collections.Generic;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The active sale, if any, and the ids of the sales already run, which never run again.
    /// </summary>
    public class SalesState
    {
        [JsonProperty("active")]
        public SaleState ActiveSale { get; set; }

        [JsonProperty("previous")]
        public List<string> PreviousSales { get; set; } = new List<string>();
    }
}
