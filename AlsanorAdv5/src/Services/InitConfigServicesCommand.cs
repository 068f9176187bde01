/*
 * Reads the loaded config once and hands each section to its service through the generic Init
 * helper, which takes a reader lambda and the service's Init method. Each section is read inside a
 * lambda, so an exception from a config accessor is raised inside the helper. There only a
 * NullReferenceException or IndexOutOfRangeException counts as a missing section; anything thrown
 * by a service's own Init is not caught. Sections are handed over in the order listed. The
 * personalisation attributes come from the constructor rather than the config and go last.
 */
using System;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Hands every section of the loaded config to the service that answers questions about it,
    /// and the personalisation attributes to theirs. Runs once the config service has loaded
    /// (AdventureStartBehaviour). A section the config lacks leaves its service as it was before
    /// Init, with a warning; a section that is there but can not be taken fails the start.
    /// </summary>
    public class InitConfigServicesCommand : ICommand
    {
        private readonly NLog.Log Log = NLog.Log.Logger<InitConfigServicesCommand>();
        /// <summary>
        /// Never null once the object is constructed.
        /// </summary>
        private readonly PersonalisationConfig personalisationConfig;

        [Inject] public IConfigService ConfigService { private get; set; }
        [Inject] public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        [Inject] public ConfigVersionService ConfigVersionService { private get; set; }
        [Inject] public CDNConfigService CDNConfigService { private get; set; }
        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject] public FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }
        [Inject] public FeatureSwitchCRCConfigService FeatureSwitchCRCConfigService { private get; set; }
        [Inject] public ChapterConfigService ChapterConfigService { private get; set; }
        [Inject] public SceneConfigService SceneConfigService { private get; set; }
        [Inject] public VolumeConfigService VolumeConfigService { private get; set; }
        [Inject] public CharacterConfigService CharacterConfigService { private get; set; }
        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
        [Inject] public RegionConfigService RegionConfigService { private get; set; }
        [Inject] public EnergyOfferConfigService EnergyOfferConfigService { private get; set; }
        [Inject] public IconLookupConfigService IconLookupConfigService { private get; set; }
        [Inject] public LandmarkMigrationConfigService LandmarkMigrationConfigService { private get; set; }
        [Inject] public ChallengesMigrationConfigService ChallengesMigrationConfigService { private get; set; }
        [Inject] public VolumesMigrationConfigService VolumesMigrationConfigService { private get; set; }
        [Inject] public MailboxConfigService MailboxConfigService { private get; set; }
        [Inject] public PhotoConfigService PhotoConfigService { private get; set; }
        [Inject] public HolidaySalesConfigService HolidaySalesConfigService { private get; set; }
        [Inject] public AviaryConfigService AviaryConfigService { private get; set; }
        [Inject] public DailyLoginBonusConfigService DailyLoginBonusConfigService { private get; set; }
        [Inject] public SeasonalConfigService SeasonalConfigService { private get; set; }
        [Inject] public SegmentationConfigService SegmentationConfigService { private get; set; }
        [Inject] public StarBoxConfigService StarBoxConfigService { private get; set; }
        [Inject] public ChallengesConfigService ChallengesConfigService { private get; set; }
        [Inject] public StoreProductConfigService StoreProductConfigService { private get; set; }
        [Inject] public TimeAttackConfigService TimeAttackConfigService { private get; set; }
        [Inject] public SpotTheDifferenceConfigService SpotTheDifferenceConfigService { private get; set; }
        [Inject] public PlayerProfilesConfigService PlayerProfilesConfigService { private get; set; }
        [Inject] public TimeLimitedEventConfigService TimeLimitedEventConfigService { private get; set; }
        [Inject] public VisitFriendsConfigService VisitFriendsConfigService { private get; set; }
        [Inject] public LifeCycleOffersConfigService LifeCycleOffersConfigService { private get; set; }
        [Inject] public LifeCyclePackagesConfigService LifeCyclePackagesConfigService { private get; set; }
        [Inject] public LocalNotificationsConfigService LocalNotificationsConfigService { private get; set; }
        [Inject] public PersonalisationConfigService PersonalisationConfigService { private get; set; }
        [Inject] public SupportedVersionConfigService SupportedVersionConfigService { private get; set; }
        [Inject] public CafeConfigService CafeConfigService { private get; set; }
        [Inject] public ClubConfigService ClubConfigService { private get; set; }

        public InitConfigServicesCommand(PersonalisationConfig personalisationConfig)
        {
            // A null argument becomes an empty PersonalisationConfig, so Execute can pass it on
            // without a check.
            this.personalisationConfig = personalisationConfig ?? new PersonalisationConfig();
        }

        public void Execute()
        {
            // Recorded before any section is read, so it comes before anything reported while the
            // services are set up.
            ErrorAnalyticsService.AddBreadcrumb("init config services");
            // Fetched once; every reader lambda below reads from this same object.
            var config = ConfigService.GetConfig();

            // The first argument is only the name shown in the warning when the section is
            // missing.
            Init("config_version", () => config.ConfigVersion, ConfigVersionService.Init);
            Init("cdn", () => config.CDN, CDNConfigService.Init);
            Init("constants", () => config.Constants, ConstantsConfigService.Init);
            Init("feature_switches", () => config.FeatureSwitches, FeatureSwitchesConfigService.Init);
            // The name technical_download_crc is log text only; the section itself is read from
            // FeatureSwitchCRC.
            Init("technical_download_crc", () => config.FeatureSwitchCRC, FeatureSwitchCRCConfigService.Init);
            Init("chapters", () => config.Chapters, ChapterConfigService.Init);
            Init("scenes", () => config.Scenes, SceneConfigService.Init);
            Init("volumes", () => config.Volumes, VolumeConfigService.Init);
            Init("characters", () => config.Characters, CharacterConfigService.Init);
            Init("iso_items", () => config.IsoItems, IsoItemConfigService.Init);
            Init("regions", () => config.Regions, RegionConfigService.Init);
            Init("energy_offers", () => config.EnergyOffers, EnergyOfferConfigService.Init);
            Init("icon_lookup", () => config.Icons, IconLookupConfigService.Init);
            Init("landmark_migration", () => config.LandmarkMigrations, LandmarkMigrationConfigService.Init);
            Init("challenges_migration", () => config.ChallengesMigrations, ChallengesMigrationConfigService.Init);
            Init("volumes_migration", () => config.VolumesMigrations, VolumesMigrationConfigService.Init);
            Init("mailbox", () => config.MailboxMessageConfigs, MailboxConfigService.Init);
            Init("photobook", () => config.Photos, PhotoConfigService.Init);
            Init("sales", () => config.HolidaySales, HolidaySalesConfigService.Init);
            Init("aviary", () => config.Aviary, AviaryConfigService.Init);
            Init("daily_login_bonus", () => config.DailyLoginBonusConfigs, DailyLoginBonusConfigService.Init);
            Init("seasonals", () => config.Seasonals, SeasonalConfigService.Init);
            Init("segments", () => config.Segmentation, SegmentationConfigService.Init);
            // Only StarBox decides whether StarBoxConfigService gets Init. The info section is
            // read afterwards, inside the lambda, and when it is missing StarBoxesInfo substitutes
            // an empty StarBoxesInfoConfig instead of skipping the service.
            Init("star_boxes", () => config.StarBox, starBox => StarBoxConfigService.Init(starBox, StarBoxesInfo(config)));
            Init("challenges", () => config.Challenges, ChallengesConfigService.Init);
            Init("store_products", () => config.StoreProducts, StoreProductConfigService.Init);
            Init("time_attack", () => config.TimeAttack, TimeAttackConfigService.Init);
            // The ClubEvents section goes to SpotTheDifferenceConfigService and is logged as
            // club_events.
            Init("club_events", () => config.ClubEvents, SpotTheDifferenceConfigService.Init);
            Init("player_profiles", () => config.PlayerProfiles, PlayerProfilesConfigService.Init);
            Init("tle_events", () => config.TimeLimitedEventConfig, TimeLimitedEventConfigService.Init);
            Init("visit_friends", () => config.VisitFriendsConfig, VisitFriendsConfigService.Init);
            Init("lifecycle_offers", () => config.LifeCycleOffers, LifeCycleOffersConfigService.Init);
            Init("lifecycle_packages", () => config.LifeCyclePackages, LifeCyclePackagesConfigService.Init);
            Init("local_notifications", () => config.LocalNotifications, LocalNotificationsConfigService.Init);
            Init("cafe", () => config.Cafe, CafeConfigService.Init);
            Init("clubs", () => config.Clubs, ClubConfigService.Init);
            // Read from ConfigService.GetVersionConfig rather than from the config object, but
            // handled the same way when it throws or gives null.
            Init("supported_versions", () => ConfigService.GetVersionConfig(), SupportedVersionConfigService.Init);

            // Not routed through Init: the field is never null, so this service is always called.
            PersonalisationConfigService.Init(personalisationConfig);
        }

        private static StarBoxesInfoConfig StarBoxesInfo(Config config)
        {
            try
            {
                // The getter may throw for a missing section; the filter below turns only those
                // two exception types into an empty StarBoxesInfoConfig.
                return config.StarBoxesInfo;
            }
            catch (Exception exception) when (IsMissingSection(exception))
            {
                return new StarBoxesInfoConfig();
            }
        }

        /// <summary>
        /// Reading a section the config lacks throws (Config's accessors index into the missing
        /// array) or gives null; either way the service is left as it is.
        /// </summary>
        private void Init<T>(string section, Func<T> read, Action<T> init) where T : class
        {
            T value;
            try
            {
                // Only the read is guarded. The service's init at the end runs outside the try, so
                // a section that is present but cannot be taken fails Execute.
                value = read();
            }
            catch (Exception exception) when (IsMissingSection(exception))
            {
                // A read that throws for a missing section is treated like one that returns null.
                value = null;
            }

            // Example: for a config without a cafe section, config.Cafe either throws one of the
            // two exception types or gives null. Either way value ends up null, the warning names
            // cafe, and CafeConfigService.Init is never called.
            if (value == null)
            {
                Log.Warn("the config has no \"{0}\"; its service keeps its defaults", section);
                return;
            }

            // Reached only with a non-null value, so services never receive null from this helper.
            init(value);
        }

        private static bool IsMissingSection(Exception exception)
        {
            // Any other exception type, such as InvalidCastException, escapes the catch filters
            // and stops Execute.
            return exception is NullReferenceException || exception is IndexOutOfRangeException;
        }
    }
}
