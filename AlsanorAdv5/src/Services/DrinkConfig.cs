/*
 * One drink type from JSON, known only by its string id.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class DrinkConfig
    {
        [JsonProperty("id")]
        public string Id;
    }
}
