/*
 * Is the root of the player's saved state as Newtonsoft.Json reads and writes it, with each
 * property mapping a short JSON key to one feature's state object. Every property starts with a
 * fresh default, so a save missing a key still yields a usable object. A key present with JSON
 * null replaces that default with null. The JSON key strings, not the property names, decide what
 * loads from an existing save.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The player's part of the saved game: one state object per state service, which
    /// InitStateServicesCommand hands to its service. inventory_v1 is the storage of the old save
    /// format; MigrateInitialStorageState moves it into Storage and clears it.
    /// </summary>
    public class UserState
    {
        [JsonProperty("iso_items")]
        public List<IsoItemState> IsoItemState { get; set; } = new List<IsoItemState>();

        /// <summary>
        /// This is a public field with no initializer. NullValueHandling.Ignore skips a null
        /// inventory value when reading and leaves the key out of the written JSON while the field
        /// is null. As a result, a save whose field was cleared no longer carries the key.
        /// </summary>
        [JsonProperty("inventory", NullValueHandling = NullValueHandling.Ignore)]
        public List<IsoItemState> inventory_v1;

        /// <summary>
        /// Starts null; no default scene is set here.
        /// </summary>
        [JsonProperty("last_scene")]
        public string LastActiveSceneId { get; set; }

        /// <summary>
        /// A save without scenes gets an empty dictionary here.
        /// </summary>
        [JsonProperty("scenes")]
        public Dictionary<string, SceneState> SceneState { get; set; } = new Dictionary<string, SceneState>();

        [JsonProperty("tutorial")]
        public TutorialState Tutorial { get; set; } = new TutorialState();

        /// <summary>
        /// The currency key here and the one in PaymentState belong to different JSON objects, so
        /// they do not collide.
        /// </summary>
        [JsonProperty("currency")]
        public CurrencyState Currency { get; set; } = new CurrencyState();

        [JsonProperty("energy")]
        public EnergyState EnergyState { get; set; } = new EnergyState();

        [JsonProperty("flowers")]
        public FlowerState FlowerState { get; set; } = new FlowerState();

        [JsonProperty("storage")]
        public StorageState Storage { get; set; } = new StorageState();

        [JsonProperty("cache")]
        public CacheState CacheState { get; set; } = new CacheState();

        [JsonProperty("time_travel")]
        public TimeTravelState TimeTravelState { get; set; } = new TimeTravelState();

        [JsonProperty("bar")]
        public BarState BarState { get; set; } = new BarState();

        [JsonProperty("sales")]
        public SalesState SalesState { get; set; } = new SalesState();

        [JsonProperty("holiday_sales")]
        public HolidaySalesState HolidaySalesState { get; set; } = new HolidaySalesState();

        [JsonProperty("lifecycle_sales")]
        public LifeCycleSaleState LifeCycleSaleState { get; set; } = new LifeCycleSaleState();

        [JsonProperty("message_queue")]
        public MessageQueueState MessageQueueState { get; set; } = new MessageQueueState();

        /// <summary>
        /// iOS and Android keep separate feedback states under separate keys, and both are written
        /// on every device.
        /// </summary>
        [JsonProperty("feedback_ios")]
        public FeedbackState FeedbackStateIOS { get; set; } = new FeedbackState();

        [JsonProperty("feedback_android")]
        public FeedbackState FeedbackStateAndroid { get; set; } = new FeedbackState();

        [JsonProperty("island")]
        public IslandState IslandState { get; set; } = new IslandState();

        [JsonProperty("profile")]
        public PlayerProfileState PlayerProfileState { get; set; } = new PlayerProfileState();

        [JsonProperty("challenges")]
        public ChallengesState ChallengesState { get; set; } = new ChallengesState();

        [JsonProperty("aviary")]
        public AviaryState AviaryState { get; set; } = new AviaryState();

        [JsonProperty("mailbox")]
        public MailboxState MailboxState { get; set; } = new MailboxState();

        [JsonProperty("settings")]
        public SettingsState SettingsState { get; set; } = new SettingsState();

        [JsonProperty("tip_shop")]
        public TipShopState TipShopState { get; set; } = new TipShopState();

        [JsonProperty("starboost")]
        public StarBoostState StarBoostState { get; set; } = new StarBoostState();

        [JsonProperty("starbox")]
        public StarBoxState StarBoxState { get; set; } = new StarBoxState();

        [JsonProperty("tle")]
        public TimeLimitedEventState TimeLimitedEventState { get; set; } = new TimeLimitedEventState();

        [JsonProperty("accomplishments")]
        public AccomplishmentsState AccomplishmentsState { get; set; } = new AccomplishmentsState();

        /// <summary>
        /// Materials is a plain string-to-int dictionary rather than a state object, and a missing
        /// key gives an empty one.
        /// </summary>
        [JsonProperty("materials")]
        public Dictionary<string, int> Materials { get; set; } = new Dictionary<string, int>();

        [JsonProperty("seasonal")]
        public SeasonalState SeasonalState { get; set; } = new SeasonalState();

        [JsonProperty("visit_friends")]
        public VisitFriendsState VisitFriendsState { get; set; } = new VisitFriendsState();

        /// <summary>
        /// PhotobookState and PaymentState build their list wrappers in their constructors, so
        /// these defaults are ready before any load.
        /// </summary>
        [JsonProperty("photobook")]
        public PhotobookState PhotobookState { get; set; } = new PhotobookState();

        [JsonProperty("social")]
        public SocialState SocialState { get; set; } = new SocialState();

        [JsonProperty("payment")]
        public PaymentState Payment { get; set; } = new PaymentState();

        [JsonProperty("daily_login_bonus")]
        public DailyLoginBonusState DailyLoginBonusState { get; set; } = new DailyLoginBonusState();

        [JsonProperty("spot_the_difference")]
        public SpotTheDifferenceState SpotTheDifferenceState { get; set; } = new SpotTheDifferenceState();
    }
}
