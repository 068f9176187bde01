/*
 * Maps one JSON icon lookup entry: a type string, a max value and an icon id.
 */
namespace Alsanor.Adv5.Services {
    using Newtonsoft.Json;

    public class IconLookupConfig {
        [JsonProperty("type")]
        public string Type;

        [JsonProperty("max")]
        public int MaxValue;

        [JsonProperty("icon")]
        public string IconId;
    }
}
