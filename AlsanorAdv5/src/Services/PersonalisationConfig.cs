/*
 * Holds JSON personalisation settings: a list of id and value string pairs read from the "items"
 * key, left empty when the key is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class PersonalisationAttributeConfig
    {
        [JsonProperty("id")]
        public string Id;

        [JsonProperty("value")]
        public string Value;
    }

    public class PersonalisationConfig
    {
        [JsonProperty("items")]
        public List<PersonalisationAttributeConfig> Attributes = new List<PersonalisationAttributeConfig>();
    }
}
