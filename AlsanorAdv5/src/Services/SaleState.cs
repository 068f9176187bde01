using System;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The running sale: its config and store product, when it ends and when to remind the user.
    /// SaleStateExtensions (in SaleStateService.cs) work out whether it is active or in its last
    /// chance.
    /// </summary>
    public class SaleState
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("prod_id")]
        public string ProductId { get; set; }

        [JsonProperty("end")]
        public DateTime EndTime { get; set; }

        [JsonProperty("reminder")]
        public DateTime NextReminderTime { get; set; } = DateTime.MinValue;
    }
}
