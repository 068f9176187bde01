using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// One sale: a store product offered under a sale id for a time. A sale id may come with
    /// several products (SalesConfigService looks them up by both).
    /// </summary>
    public class SaleConfig
    {
        [JsonProperty("sale_id")]
        public string Id;

        [JsonProperty("prod_id")]
        public string ProductId;

        /// <summary>
        /// Seconds the sale runs once it is activated.
        /// </summary>
        [JsonProperty("duration")]
        public int Duration;

        [JsonProperty("discount")]
        public int Discount;
    }
}
