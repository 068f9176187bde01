/*
 * Holds the whole game configuration read from one JSON document by Newtonsoft.Json and exposes
 * each section as a typed member. Many sections arrive as JSON arrays. Private fields receive that
 * raw shape, and read-only properties unwrap element zero and, where there is one, the list inside
 * it. Other sections bind directly to public fields or auto-properties. The default game state is
 * kept as raw JSON text and parsed into a new GameState on every request, so callers never share
 * one default instance.
 */
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alsanor.Adv5.Services
{
    public class Config
    {
        #region JSON config entries
        /// <summary>
        /// Private fields still bind because each one carries JsonProperty. Newtonsoft fills them
        /// even though they have no public setter, and outside code reaches them only through the
        /// unwrapping properties below.
        /// </summary>
        [JsonProperty("chapters")]
        ChapterConfigData[] chapters;

        [JsonProperty("characters")]
        CharactersConfigData[] characters;

        [JsonProperty("config_version")]
        public ConfigVersion ConfigVersion;

        [JsonProperty("cdn")]
        public CDNConfig CDN;

        [JsonProperty("constants")]
        public ConstantsConfig Constants;

        [JsonProperty("energy_offers")]
        EnergyOfferConfigData[] energyOffers;

        [JsonProperty("iso_items")]
        IsoItemConfigData[] isoItems;

        [JsonProperty("icon_lookup")]
        IconLookupConfigData[] icons;

        [JsonProperty("landmark_migration")]
        LandmarkMigrationConfigData[] landmarkMigrations;
        
        [JsonProperty("challenges_migration")]
        ChallengesMigrationConfigData[] challengesMigrations;
        
        [JsonProperty("volumes_migration")]
        VolumesMigrationConfigData[] volumesMigrations;

        [JsonProperty("mailbox")]
        MailboxMessageConfigData[] mailbox;

        [JsonProperty("materials")]
        MaterialsConfig[] materials;

        [JsonProperty("obstacle_rewards")]
        ObstacleRewardConfigData[] obstacleRewards;

        [JsonProperty("photobook")]
        PhotoConfigData[] photos;

        [JsonProperty("regions")]
        RegionConfigData[] regions;

        [JsonProperty("sales")]
        HolidaySalesConfig[] holidaySales;

        [JsonProperty("scene_chests")]
        SceneChestConfig[] sceneChest;

        [JsonProperty("scene_difficulty")]
        SceneDifficultyConfigData[] sceneDifficulties;

        [JsonProperty("scene_scoring")]
        SceneScoringConfig[] sceneScoring;

        [JsonProperty("scenes")]
        SceneConfigData[] scenes;

        [JsonProperty("volumes")]
        VolumeConfigData[] volumes;

        [JsonProperty("aviary")]
        AviaryConfig[] aviary;

        /// <summary>
        /// DailyLoginBonusConfigs, Seasonals and StoreProducts are plain lists bound straight from
        /// their arrays, and every element is kept.
        /// </summary>
        [JsonProperty("daily_login_bonus")]
        public List<DailyLoginBonusConfig> DailyLoginBonusConfigs;

        [JsonProperty("seasonals")]
        public List< SeasonalConfig> Seasonals;

        /// <summary>
        /// Unlike the sections around it, "segments" is a single object rather than an array.
        /// Segmentation returns it unchanged, and it stays null if the key is absent.
        /// </summary>
        [JsonProperty("segments")]
        SegmentationConfig segmentation;

        [JsonProperty("star_boxes")]
        StarBoxConfig[] starBox;

        [JsonProperty("star_boxes_info")]
        StarBoxesInfoConfig[] starBoxesInfo;
        
        [JsonProperty("challenges")]
        ChallengesConfig[] challenges;

        [JsonProperty("store_products")]
        public List<StoreProductConfig> StoreProducts;

        [JsonProperty("technical_download_crc")]
        public FeatureSwitchCRCConfig FeatureSwitchCRC;

        [JsonProperty("time_attack")]
        TimeAttackConfig[] timeAttack;

        [JsonProperty("player_profiles")]
        PlayerProfileConfig[] playerProfiles;

        [JsonProperty("tle_events")]
        TimeLimitedEventConfig[] timeLimitedEventConfig;

        [JsonProperty("club_events")]
        ClubEventsConfig[] clubEvents;

        [JsonProperty("visit_friends")]
        VisitFriendsConfig[] visitFriendsConfig;

        [JsonProperty("cafe")]
        public CafeConfig Cafe;

        [JsonProperty("clubs")]
        public ClubConfig Clubs;

        /// <summary>
        /// JRaw keeps the "default_game_state" subtree as unparsed JSON text, so
        /// CreateDefaultGameState can deserialize it again whenever it is called.
        /// </summary>
        [JsonProperty("default_game_state")]
        JRaw defaultGameStateAsJson;
        #endregion

        #region helper classes
        /// <summary>
        /// These are wrapper shapes for sections whose array element is an object holding a named
        /// list, e.g. "chapters": [ { "chapters": [ ... ] } ]. Only the first element of each outer
        /// array is ever read.
        /// </summary>
        class ChapterConfigData
        {
            [JsonProperty("chapters")]
            public List<ChapterConfig> Chapters;
        }

        class CharactersConfigData
        {
            [JsonProperty("characters")]
            public List<CharacterConfig> Characters;
        }

        class EnergyOfferConfigData
        {
            [JsonProperty("offers")]
            public List<EnergyOfferConfig> EnergyOffers;
        }

        class IsoItemConfigData
        {
            [JsonProperty("items")]
            public List<IsoItemConfig> IsoItems;
        }

        class IconLookupConfigData
        {
            [JsonProperty("values")]
            public List<IconLookupConfig> Values;
        }

        /// <summary>
        /// The three migration wrappers share the key "steps", and each list keeps the order it has
        /// in the JSON.
        /// </summary>
        class LandmarkMigrationConfigData
        {
            [JsonProperty("steps")]
            public List<LandmarkMigrationConfig> Migrations;
        }
        class ChallengesMigrationConfigData
        {
            [JsonProperty("steps")]
            public List<ChallengesMigrationConfig> Migrations;
        }
        class VolumesMigrationConfigData
        {
            [JsonProperty("steps")]
            public List<VolumesMigrationConfig> Migrations;
        }

        class MailboxMessageConfigData
        {
            [JsonProperty("messages")]
            public List<MailboxMessageConfig> MessageConfigs;
        }

        class ObstacleRewardConfigData
        {
            [JsonProperty("rewards")]
            public List<ObstacleRewardConfig> Rewards;
        }

        class PhotoConfigData
        {
            [JsonProperty("photos")]
            public List<PhotoConfig> Photos;
        }

        class RegionConfigData
        {
            [JsonProperty("regions")]
            public List<RegionConfig> Regions;
        }

        class SceneDifficultyConfigData
        {
            [JsonProperty("difficulties")]
            public List<SceneDifficultyConfig> Difficulties;
        }

        class SceneConfigData
        {
            [JsonProperty("scenes")]
            public List<SceneConfig> Scenes;
        }

        class VolumeConfigData
        {
            [JsonProperty("volumes")]
            public List<VolumeConfig> Volumes;
        }
        #endregion

        /// <summary>
        /// Each unwrapping getter reads index 0 of its outer array, so the JSON must hold at least
        /// one element there. An empty array throws IndexOutOfRangeException, and a missing key
        /// leaves the field null and throws NullReferenceException. Any further elements are
        /// ignored. The getters return the stored lists themselves, so changes made through them
        /// are seen by every later reader.
        /// </summary>
        public List<ChapterConfig> Chapters { get { return chapters[0].Chapters; } }

        public List<CharacterConfig> Characters { get { return characters[0].Characters; } }

        public List<EnergyOfferConfig> EnergyOffers { get { return energyOffers[0].EnergyOffers; } }

        public List<IsoItemConfig> IsoItems { get { return isoItems[0].IsoItems; } }

        public List<IconLookupConfig> Icons { get { return icons[0].Values; } }

        public List<LandmarkMigrationConfig> LandmarkMigrations { get { return landmarkMigrations[0].Migrations; } }
        
        public List<ChallengesMigrationConfig> ChallengesMigrations { get { return challengesMigrations[0].Migrations; } }
        
        public List<VolumesMigrationConfig> VolumesMigrations { get { return volumesMigrations[0].Migrations; } }

        public List<MailboxMessageConfig> MailboxMessageConfigs { get { return mailbox[0].MessageConfigs; } }

        /// <summary>
        /// Materials, and each getter below that returns element 0 directly, has no inner wrapper:
        /// the array element is the section object itself.
        /// </summary>
        public MaterialsConfig Materials { get { return materials[0]; } }

        public List<ObstacleRewardConfig> ObstacleRewards { get { return obstacleRewards[0].Rewards; } }

        public List<PhotoConfig> Photos { get { return photos[0].Photos; } }

        public List<RegionConfig> Regions { get { return regions[0].Regions; } }

        public HolidaySalesConfig HolidaySales { get { return holidaySales[0]; } }

        public SceneChestConfig SceneChest { get { return sceneChest[0]; } }

        public List<SceneDifficultyConfig> SceneDifficulties { get { return sceneDifficulties[0].Difficulties; } }

        public SceneScoringConfig SceneScoring { get { return sceneScoring[0]; } }

        public List<SceneConfig> Scenes { get { return scenes[0].Scenes; } }

        public List<VolumeConfig> Volumes { get { return volumes[0].Volumes; } }

        public AviaryConfig Aviary { get { return aviary[0]; } }

        /// <summary>
        /// FeatureSwitches, the lifecycle lists and LocalNotifications bind straight to
        /// auto-properties, with no array unwrapping.
        /// </summary>
        [JsonProperty("feature_switches")]
        public FeatureSwitchesConfig FeatureSwitches { get; set; }

        [JsonProperty("lifecycle_offers")]
        public List<LifeCycleOffersConfig> LifeCycleOffers { get; set; }

        [JsonProperty("lifecycle_packages")]
        public List<LifeCyclePackagesConfig> LifeCyclePackages { get; set; }

        public SegmentationConfig Segmentation { get { return segmentation; } }

        public StarBoxConfig StarBox { get { return starBox[0]; } }

        public StarBoxesInfoConfig StarBoxesInfo { get { return starBoxesInfo[0]; } }
        
        public ChallengesConfig Challenges { get { return challenges[0]; } }

        public TimeAttackConfig TimeAttack { get { return timeAttack[0]; } }

        public PlayerProfileConfig PlayerProfiles { get { return playerProfiles[0]; } }

        [JsonProperty("local_notifications")]
        public List<LocalNotificationsConfig> LocalNotifications { get; set; }

        public TimeLimitedEventConfig TimeLimitedEventConfig { get { return timeLimitedEventConfig[0]; } }

        public ClubEventsConfig ClubEvents { get { return clubEvents[0]; } }

        public VisitFriendsConfig VisitFriendsConfig { get { return visitFriendsConfig[0]; } }

        /// <summary>
        /// Turns the stored raw text back into a string and deserializes it, so each call builds a
        /// fresh GameState that callers may change without affecting later defaults. If
        /// "default_game_state" was absent, the field is null and this call fails.
        /// </summary>
        public GameState CreateDefaultGameState()
        {
            var defaultGameStateAsJsonString = defaultGameStateAsJson.ToString(CultureInfo.InvariantCulture);
            return JsonConvert.DeserializeObject<GameState>(defaultGameStateAsJsonString);
        }
    }
}
