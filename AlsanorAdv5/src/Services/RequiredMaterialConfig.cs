/*
 * JSON-mapped material id and amount; ToString renders them as "id - Amount: n".
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class RequiredMaterialConfig
    {
        [JsonProperty("id")]
        public string Id;

        [JsonProperty("amount")]
        public int Amount;

        public override string ToString()
        {
            return $"{Id} - Amount: {Amount}";
        }
    }
}
