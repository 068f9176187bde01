/*
 * Maps tutorial unlock thresholds from JSON. It holds star counts for season, photobook, friends
 * and the daily login bonus, and a coin count for friends. The scene_ad_unlocked value, unlike the
 * others, stays a string.
 */
namespace Alsanor.Adv5.Services {
    using Newtonsoft.Json;

    public class TutorialConstantsConfig {
        [JsonProperty("season_unlock_stars")]
        public int TutorialSeasonStarThreshold;

        [JsonProperty("photobook_unlock_stars")]
        public int PhotobookStarThreshold;

        [JsonProperty("scene_ad_unlocked")]
        public string SceneVideoAdLevelThreshold;

        [JsonProperty("friends_unlock_stars")]
        public int VisitFriendsStarsThreshold;

        [JsonProperty("friends_unlock_coins")]
        public int VisitFriendsCoinsThreshold;

        [JsonProperty("dlb_unlock_stars")]
        public int DailyLoginBonusStarsThreshold;
    }
}
