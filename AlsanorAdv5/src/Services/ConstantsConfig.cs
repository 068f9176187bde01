/*
 * Defines the tree of constant groups deserialized from the "constants" section, one class per
 * group, plus a read-only converter for the speedup formula enum. Field initializers act as
 * fallbacks. When a key is missing, Newtonsoft leaves the field untouched, so the initialized
 * value stays, while members without an initializer stay null, false or zero. The converter only
 * reads; writing falls back to Newtonsoft's ordinary enum handling.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel;

namespace Alsanor.Adv5.Services
{
    public class AnniversaryConstantsConfig
    {
        /// <summary>
        /// Stays 48 when "popup_cooldown" is absent.
        /// </summary>
        [JsonProperty("popup_cooldown")]
        public int PopupCooldownInHours = 48;
    }
    
    public class APGConstantsConfig
    {
        /// <summary>
        /// The attribute and the initializer both carry 300, so default-value handling and a
        /// missing key give the same result.
        /// </summary>
        [DefaultValue(300)]
        [JsonProperty("available_names")]
        public int AvailablePeerNames = 300;
    }

    public class CafeConstantConfig
    {
        [JsonProperty("unlock")]
        public int StarUnlock;
        /// <summary>
        /// Stored as a double, so fractional days are accepted; 30.0 applies when "max_log" is
        /// absent.
        /// </summary>
        [JsonProperty("max_log")]
        public double MaxLoggedDays = 30.0;
    }

    public class ChallengesConstantsConfig
    {
        [JsonProperty("skip_penalty")]
        public int SkipTaskWaitingTimeInHours;
        
        [JsonProperty("chapter_unlock")]
        public int ChapterUnlock;
    }
    
    /// <summary>
    /// Only VisitFriendsConfig is pre-created, so it is non-null even without "visit_friends".
    /// Every other group is null when its key is missing, and readers must expect that.
    /// </summary>
    public class ConstantsConfig
    {
        [JsonProperty("currency")]
        public CurrencyContantsConfig Currency;

        [JsonProperty("energy")]
        public EnergyConstantsConfig Energy;

        [JsonProperty("speedup")]
        public SpeedupConstantsConfig Speedup;

        [JsonProperty("hint")]
        public HintConstantsConfig Hint;

        [JsonProperty("tutorial")]
        public TutorialConstantsConfig Tutorial;

        [JsonProperty("feedback")]
        public FeedbackConstantsConfig Feedback;

        [JsonProperty("alsanor_network")]
        public AlsanorNetworkConstantsConfig AlsanorNetwork;

        [JsonProperty("apg")]
        public APGConstantsConfig AnonymousPeerGroup;
        
        [JsonProperty("storage")]
        public StorageConstantsConfig StorageConstantsConfig;

        [JsonProperty("mailbox")]
        public MailboxConstantsConfig MailboxConstantsConfig;

        [JsonProperty("starboost")]
        public StarBoostConstantsConfig StarBoostConstantsConfig;
        
        [JsonProperty("challenges")]
        public ChallengesConstantsConfig ChallengesConstantsConfig;
        
        [JsonProperty("profile")]
        public PlayerProfileConstantsConfig PlayerProfileConstantsConfig;

        [JsonProperty("anniversary")]
        public AnniversaryConstantsConfig AnniversaryConstantsConfig { get; set; }

        [JsonProperty("video_ad")]
        public VideoAdConstantConfig VideoAdConstantConfig { get; set; }
        
        [JsonProperty("isometry")]
        public IsometryConstantConfig IsometryConstantConfig { get; set; }
        
        [JsonProperty("facebook")]
        public FacebookConstantsConfig FacebookConstantsConfig { get; set; }
        
        [JsonProperty("tle_events")]
        public TimeLimitedEventConstantsConfig TimeLimitedEventConstantsConfig;
        
        [JsonProperty("cafe")]
        public CafeConstantConfig CafeConstantConfig;

        [JsonProperty("visit_friends")]
        public VisitFriendsConstantsConfig VisitFriendsConfig = new VisitFriendsConstantsConfig();
    }

    public class CurrencyContantsConfig
    {
        [JsonProperty("compasses_to_diamonds")]
        public float CompassesToDiamonds;

        [JsonProperty("diamonds_to_coins")]
        public float DiamondsToCoins;
    }

    public class FacebookConstantsConfig
    {
        [JsonProperty("graph_api")]
        [DefaultValue("v2.9")]
        public string GraphAPIVersion = "v2.9";
    }
    
    public class FeedbackConstantsConfig
    {
        [JsonProperty("ios")]
        public bool IOSEnabled;

        [JsonProperty("android")]
        public bool AndroidEnabled;

        [JsonProperty("max_energy")]
        public int MaxEnergy;

        [JsonProperty("min_nocrash")]
        public int MinCrashfreeDays;

        [JsonProperty("stars")]
        public int StarInterval;
    }

    public class HintConstantsConfig
    {
        [JsonProperty("adventure_cooldown")]
        public float AdventureCooldown;

        [JsonProperty("hiddenobject_cooldown")]
        public float HiddenObjectCooldown;
    }

    public class IsometryConstantConfig
    {
        /// <summary>
        /// Both zoom levels fall back to their initializers, 300 and 400, when their keys are
        /// missing.
        /// </summary>
        [DefaultValue(300)]
        [JsonProperty("camera_zoom_hd")]
        public int CameraZoomLevelHD = 300;
        
        [DefaultValue(400)]
        [JsonProperty("camera_zoom_sd")]
        public int CameraZoomLevelSD = 400;
    }

    public class MailboxConstantsConfig
    {
        [JsonProperty("active")]
        public bool IsActive;
    }
    
    /// <summary>
    /// Each limit has a fallback when its key is absent: 30 blocked users, 10 reports, a rename
    /// cost of 100 and 1 free rename.
    /// </summary>
    public class PlayerProfileConstantsConfig
    {
        [JsonProperty("blocked_max")]
        public int BlockedUsersMax = 30;

        [JsonProperty("reports")]
        public int ReportsBeforeBlocking = 10;

        [JsonProperty("rename_cost")]
        public int RenameCost = 100;

        [JsonProperty("free_renames")]
        public int FreeNameChanges = 1;
    }

    public class SpeedupConstantsConfig
    {
        [JsonProperty("timer_cheap")]
        public FormulaConstants Cheap;

        [JsonProperty("timer_building")]
        public FormulaConstants Building;

        public class FormulaConstants
        {
            [JsonProperty("a")]
            public float A;

            [JsonProperty("b")]
            public float B;
        }

        /// <summary>
        /// The attribute routes every deserialization of FormulaType through the converter below,
        /// without registering it on the serializer.
        /// </summary>
        [JsonConverter(typeof(SpeedupConstantsFormulaTypeConverter))]
        public enum FormulaType { Cheap = 0, Building = 1 }
    }

    public class SpeedupConstantsFormulaTypeConverter : JsonConverter
    {
        const string SpeedupCostFormulaTypeBuilding = "timer_building";

        /// <summary>
        /// Returning false tells Newtonsoft not to use this converter when writing. WriteJson is
        /// therefore never reached, and enum values are written the default way.
        /// </summary>
        public override bool CanWrite { get { return false; } }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(SpeedupConstantsConfig.FormulaType);
        } 

        /// <summary>
        /// Loads the current token and takes its text. For the JSON string "timer_building",
        /// ToString gives timer_building without quotes, which selects Building. "timer_cheap" or a
        /// number such as 1 gives Cheap.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return GetSpeedupCostFormulaType(JToken.Load(reader).ToString());
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException("Unnecessary because CanRead is false. The type will skip the converter.");
        }

        /// <summary>
        /// Starts from Cheap and changes only on an exact, case-sensitive match, so
        /// "Timer_Building" also yields Cheap.
        /// </summary>
        SpeedupConstantsConfig.FormulaType GetSpeedupCostFormulaType(string configName)
        {
            var result = SpeedupConstantsConfig.FormulaType.Cheap;
            switch (configName)
            {
                case SpeedupCostFormulaTypeBuilding:
                    result = SpeedupConstantsConfig.FormulaType.Building;
                    break;
            }
            return result;
        }
    }

    public class StarBoostConstantsConfig
    {
        [JsonProperty("enabled")]
        public bool Enabled;

        [JsonProperty("chapter_unlock")]
        public int ChapterUnlock;

        [JsonProperty("multiplier")]
        public float BoostMultiplier;

        [JsonProperty("duration")]
        public int Duration;
    }
}
