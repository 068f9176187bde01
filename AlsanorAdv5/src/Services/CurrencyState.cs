using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The player's balances. Tips are the hearts friends send for gifted drinks.
    /// </summary>
    public class CurrencyState
    {
        [JsonProperty("coins")]
        public int Coins { get; set; }

        [JsonProperty("diamonds")]
        public int Diamonds { get; set; }

        [JsonProperty("compasses")]
        public int Compasses { get; set; }

        [JsonProperty("tips")]
        public int Tips { get; set; }
    }
}
