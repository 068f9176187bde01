using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// One unlocked scene: its stars (0 to SceneConstants.MaxStarsPerScene), clues found, the
    /// mastery gathered toward the next star, and the best score. clues_v1 and stars_v1 are the
    /// fields of the old save format that MigrateScenesStateForBetterCompression moves over.
    /// Config is looked up again after loading and never saved.
    /// </summary>
    public class SceneState
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("s")]
        public int Stars { get; set; }

        [JsonProperty("c")]
        public int Clues { get; set; }

        [JsonProperty("m")]
        public long MasteryToNextStar { get; set; }

        [JsonProperty("h")]
        public long Highscore { get; set; }

        [JsonProperty("p")]
        public int TimesPlayed { get; set; }

        [JsonProperty("clues")]
        public int clues_v1;

        [JsonProperty("stars")]
        public int stars_v1;

        [JsonIgnore]
        public SceneConfig Config { get; set; }

        public bool ShouldSerializeclues_v1() => clues_v1 != 0;

        public bool ShouldSerializestars_v1() => stars_v1 != 0;
    }
}
