/*
 * Maps the JSON unlock key to UnlockChapter, which stays 5 when the key is absent.
 */
namespace Alsanor.Adv5.Services {
    using Newtonsoft.Json;
    using System.ComponentModel;

    public class StorageConstantsConfig {
        [JsonProperty("unlock")]
        [DefaultValue(5)]
        public int UnlockChapter = 5;
    }
}
