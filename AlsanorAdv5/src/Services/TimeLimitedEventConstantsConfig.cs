/*
 * Maps the JSON unlock key onto the integer ChapterUnlock.
 */
namespace Alsanor.Adv5.Services {
    using Newtonsoft.Json;

    public class TimeLimitedEventConstantsConfig {
        [JsonProperty("unlock")]
        public int ChapterUnlock;
    }
}
