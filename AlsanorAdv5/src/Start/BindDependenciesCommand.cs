/*
 * Registers the game's services, factories and start-scene objects with the StrangeIoC injection
 * binder in a single Execute call. The constructor's three arguments are the only objects made
 * before binding starts: the binder itself, the injection service and the start prefabs. All three
 * are registered as values, so later injections receive these same instances. Every other entry is
 * registered either as its own type or as an interface mapped to one chosen class. Consumers
 * depend on the key they ask for, and this method alone decides which class they get.
 */
using Alsanor.Adv5.Cliffhanger;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Pushy;
using Alsanor.SafeDK;
using strange.extensions.injector.api;

namespace Alsanor.Adv5.Start
{
	/// <summary>
	/// Binds every dependency that the game's [Inject] properties ask for to its implementation:
	/// services as singletons made on first request, the start scene's objects as values. Scene
	/// controllers are bound by the SceneLoader while their scene is loaded, and scene contexts
	/// bind their own types. Runs first, before anything is injected.
	/// </summary>
	public class BindDependenciesCommand : ICommand
	{
		/// <summary>
		/// Every registration goes into this binder; Execute also registers it as a value, so
		/// anything injected afterwards receives this same binder.
		/// </summary>
		private readonly IInjectionBinder binder;
		/// <summary>
		/// Created before binding starts and registered as a value rather than a singleton, so the
		/// binder never builds a second one.
		/// </summary>
		private readonly InjectionService injectionService;
		/// <summary>
		/// Besides being registered, this is read directly in Execute for its VideoPlayerPrefab, so
		/// it must not be null when Execute runs.
		/// </summary>
		private readonly StartPrefabs startPrefabs;

		/// <summary>
		/// Only stores the three objects; nothing is bound until Execute.
		/// </summary>
		public BindDependenciesCommand(IInjectionBinder binder, InjectionService injectionService, StartPrefabs startPrefabs)
		{
			this.binder = binder;
			this.injectionService = injectionService;
			this.startPrefabs = startPrefabs;
		}

		/// <summary>
		/// The type bindings here only register keys and build nothing: a singleton is created, and
		/// its own [Inject] properties filled, when it is first requested. Their order among each
		/// other therefore does not matter, as long as every key is bound by the time a consumer
		/// asks for it.
		/// </summary>
		public void Execute()
		{
			// Injection
			binder.Bind<IInjectionBinder>().ToValue(binder);
			// binder.injector is the injector behind this binder. Binding it under IInjector lets
			// a class fill objects it creates itself, using these same bindings.
			binder.Bind<IInjector>().ToValue(binder.injector);
			binder.Bind<InjectionService>().ToValue(injectionService);
			// Created here with the same injector, so what the factory produces is filled from
			// these bindings. Being a value, it is one instance shared by every consumer.
			binder.Bind<InjectionFactory>().ToValue(new InjectionFactory(binder.injector));

			// Start scene
			binder.Bind<StartPrefabs>().ToValue(startPrefabs);

			// Scenes, popups, cameras and input
			binder.Bind<SceneLoader>().ToSingleton();
			// PopupLoader, the camera, event-system and HUD services are single shared instances,
			// so every popup and scene controller that injects them reaches the same object.
			binder.Bind<PopupLoader>().ToSingleton();
			binder.Bind<UICameraService>().ToSingleton();
			binder.Bind<EventSystemService>().ToSingleton();
			binder.Bind<HudViewControllerService>().ToSingleton();

			// Core services
			binder.Bind<RandomService>().ToSingleton();
			// An interface bound with To<>: a request for IScheduler gets the one shared
			// Scheduler. The key is the interface, so this binding answers requests for IScheduler
			// only.
			binder.Bind<IScheduler>().To<Scheduler>().ToSingleton();
			binder.Bind<LifeCycleService>().ToSingleton();
			binder.Bind<LocalisationService>().ToSingleton();
			binder.Bind<AssetBundleService>().ToSingleton();
			binder.Bind<RewardControllerFactory>().ToSingleton();
			binder.Bind<AudioService>().ToSingleton();
			binder.Bind<AudioRegistry>().ToSingleton();
			binder.Bind<NavigationBarService>().ToSingleton();
			binder.Bind<SpriteLibraryService>().ToSingleton();

			// Game state
			binder.Bind<IGameStateService>().To<GameStateService>().ToSingleton();
			binder.Bind<IPersistenceStoreProxy>().To<PersistenceStoreProxy>().ToSingleton();
			binder.Bind<NewGameStateFactory>().ToSingleton();
			binder.Bind<StaticIsoItemFactory>().ToSingleton();
			binder.Bind<MetaStateService>().ToSingleton();
			binder.Bind<ConsentStateService>().ToSingleton();
			binder.Bind<TimeTravelStateService>().ToSingleton();
			binder.Bind<CurrencyStateService>().ToSingleton();
			binder.Bind<EnergyStateService>().ToSingleton();
			binder.Bind<FlowerStateService>().ToSingleton();
			binder.Bind<TutorialStateService>().ToSingleton();
			binder.Bind<SceneStateService>().ToSingleton();
			binder.Bind<IsoItemStateService>().ToSingleton();
			binder.Bind<StorageStateService>().ToSingleton();
			binder.Bind<CacheStateService>().ToSingleton();
			binder.Bind<SalesStateService>().ToSingleton();
			binder.Bind<HolidaySalesStateService>().ToSingleton();
			binder.Bind<LifeCycleSaleStateService>().ToSingleton();
			binder.Bind<IslandStateService>().ToSingleton();
			binder.Bind<PlayerProfileStateService>().ToSingleton();
			binder.Bind<AviaryStateService>().ToSingleton();
			binder.Bind<SettingsStateService>().ToSingleton();
			binder.Bind<StarBoostStateService>().ToSingleton();
			binder.Bind<AccomplishmentsStateService>().ToSingleton();
			binder.Bind<MaterialStateService>().ToSingleton();
			binder.Bind<SeasonalStateService>().ToSingleton();
			binder.Bind<StarBoxStateService>().ToSingleton();
			binder.Bind<PhotobookStateService>().ToSingleton();
			binder.Bind<SocialStateService>().ToSingleton();
			binder.Bind<PaymentStateService>().ToSingleton();
			binder.Bind<DailyLoginBonusStateService>().ToSingleton();
			binder.Bind<VisitFriendsStateService>().ToSingleton();
			binder.Bind<ChapterStateService>().ToSingleton();
			binder.Bind<VolumeStateService>().ToSingleton();
			binder.Bind<ProfileStateService>().ToSingleton();
			binder.Bind<ChallengesStateService>().ToSingleton();
			binder.Bind<ChallengesTaskFactory>().ToSingleton();
			binder.Bind<TipShopStateService>().ToSingleton();
			binder.Bind<BarStateService>().ToSingleton();
			binder.Bind<ActivityLogService>().ToSingleton();
			binder.Bind<TimeLimitedEventStateService>().ToSingleton();

			// Platform services
			binder.Bind<IBackButtonService>().To<AndroidBackButtonService>().ToSingleton();
			binder.Bind<IFirebaseService>().To<AndroidFirebaseService>().ToSingleton();
			binder.Bind<ISafeDKService>().To<SafeDKService>().ToSingleton();
			// The only service in this group built at bind time rather than on first request. It
			// reads startPrefabs.VideoPlayerPrefab at once, so a null startPrefabs throws here.
			binder.Bind<IVideoPlayer>().ToValue(new VideoPlayerService(startPrefabs.VideoPlayerPrefab));
			binder.Bind<StoreListener>().To<UnityStoreListener>().ToSingleton();
			binder.Bind<IPaymentValidationService>().To<GooglePlayPaymentValidationService>().ToSingleton();
			binder.Bind<InAppPurchasingService>().ToSingleton();
			binder.Bind<IAdjustService>().To<NullAdjustService>().ToSingleton();
			binder.Bind<MessageQueueService>().ToSingleton();
			binder.Bind<ITrackingService>().To<SBSTrackingService>().ToSingleton();
			binder.Bind<TrackingSession>().ToSingleton();
			binder.Bind<IErrorAnalyticsService>().To<SBSErrorAnalyticsService>().ToSingleton();
			binder.Bind<IHelpshiftService>().To<HelpshiftService>().ToSingleton();
			binder.Bind<IVideoAdsService>().To<AndroidVideoAdsService>().ToSingleton();
			binder.Bind<IAdminToolService>().To<SBSAdminToolService>().ToSingleton();
			binder.Bind<IPushyService>().To<PushyService>().ToSingleton();
			binder.Bind<IPushNotificationService>().To<AndroidPushNotificationService>().ToSingleton();
			// The interface is named by its full namespace, so the key is the INotificationService
			// of Alsanor.Notifications and not another type with that simple name.
			binder.Bind<Alsanor.Notifications.INotificationService>().To<DesktopNotificationService>().ToSingleton();
			binder.Bind<LocalNotificationService>().ToSingleton();
			binder.Bind<IIdentityService>().To<MobileIdentityService>().ToSingleton();
			binder.Bind<IFacebookService>().To<FacebookService>().ToSingleton();
			binder.Bind<PeerGroupService>().ToSingleton();
			binder.Bind<SocialFriendsService>().ToSingleton();
			binder.Bind<SocialImageService>().ToSingleton();
			binder.Bind<SocialUserFactory>().ToSingleton();
			binder.Bind<ClubsService>().ToSingleton();
			binder.Bind<CafeUserService>().ToSingleton();

			// Config services
			binder.Bind<IConfigService>().To<global::SbsConfigService>().ToSingleton();
			binder.Bind<ClientConfigService>().ToSingleton();
			binder.Bind<CDNConfigService>().ToSingleton();
			binder.Bind<ConstantsConfigService>().ToSingleton();
			binder.Bind<FeatureSwitchesConfigService>().ToSingleton();
			binder.Bind<ChapterConfigService>().ToSingleton();
			binder.Bind<SceneConfigService>().ToSingleton();
			binder.Bind<VolumeConfigService>().ToSingleton();
			binder.Bind<CharacterConfigService>().ToSingleton();
			binder.Bind<IsoItemConfigService>().ToSingleton();
			binder.Bind<RegionConfigService>().ToSingleton();
			binder.Bind<EnergyOfferConfigService>().ToSingleton();
			binder.Bind<IconLookupConfigService>().ToSingleton();
			binder.Bind<LandmarkMigrationConfigService>().ToSingleton();
			binder.Bind<ChallengesMigrationConfigService>().ToSingleton();
			binder.Bind<VolumesMigrationConfigService>().ToSingleton();
			binder.Bind<MailboxConfigService>().ToSingleton();
			binder.Bind<PhotoConfigService>().ToSingleton();
			binder.Bind<HolidaySalesConfigService>().ToSingleton();
			binder.Bind<AviaryConfigService>().ToSingleton();
			binder.Bind<DailyLoginBonusConfigService>().ToSingleton();
			binder.Bind<SeasonalConfigService>().ToSingleton();
			binder.Bind<SegmentationConfigService>().ToSingleton();
			binder.Bind<StarBoxConfigService>().ToSingleton();
			binder.Bind<ChallengesConfigService>().ToSingleton();
			binder.Bind<StoreProductConfigService>().ToSingleton();
			binder.Bind<PlayerProfilesConfigService>().ToSingleton();
			binder.Bind<TimeLimitedEventConfigService>().ToSingleton();
			binder.Bind<VisitFriendsConfigService>().ToSingleton();
			binder.Bind<LifeCycleOffersConfigService>().ToSingleton();
			binder.Bind<LifeCyclePackagesConfigService>().ToSingleton();
			binder.Bind<LocalNotificationsConfigService>().ToSingleton();
			binder.Bind<PersonalisationConfigService>().ToSingleton();
			binder.Bind<SupportedVersionConfigService>().ToSingleton();
			binder.Bind<SalesConfigService>().ToSingleton();
			binder.Bind<CafeConfigService>().ToSingleton();
			binder.Bind<ConfigVersionService>().ToSingleton();
			binder.Bind<FeatureSwitchCRCConfigService>().ToSingleton();
			binder.Bind<SpotTheDifferenceConfigService>().ToSingleton();
			binder.Bind<TimeAttackConfigService>().ToSingleton();

			// Island
			binder.Bind<Alsanor.Adv5.Island.IslandPanningController>().ToSingleton();
			// Receives this same binder, so whatever IslandContext.BindServices registers sits
			// beside the bindings here and is in place before Execute returns.
			IslandContext.BindServices(binder);

			// Island UI, map and popups
			binder.Bind<SeasonalSpriteRegistry>().ToSingleton();
			binder.Bind<SeasonalDownloader>().ToSingleton();
			binder.Bind<Alsanor.Adv5.Island.FeatureTriggerController>().ToSingleton();
			binder.Bind<Alsanor.Adv5.IslandMap.IslandMapInteractionService>().ToSingleton();
			binder.Bind<Alsanor.Adv5.IslandMap.MiniIslandControllerService>().ToSingleton();
			binder.Bind<Alsanor.Adv5.IslandMap.IslandMapSelectionProvider>().ToSingleton();
			binder.Bind<Alsanor.Adv5.Island.IslandMapMovementController>().ToSingleton();
			binder.Bind<Alsanor.Adv5.Island.IslandMapZoomController>().ToSingleton();

			// Start and loading
			binder.Bind<IAuthenticator>().To<SBSAuthenticator>().ToSingleton();
			binder.Bind<PubSubService>().ToSingleton();
			binder.Bind<CrashReportService>().ToSingleton();
			binder.Bind<Alsanor.Adv5.Services.ISoomlaService>().To<MobileSoomlaService>().ToSingleton();
			binder.Bind<IAchievementService>().To<GooglePlayGamesAchievementService>().ToSingleton();

			// Scene browser, hidden-object scenes, dialogues, journal
			binder.Bind<Alsanor.Adv5.Dialogues.VolumeDialogueResourceLoader>().ToSingleton();
			binder.Bind<Alsanor.Adv5.Characters.CharacterDownloader>().ToSingleton();
			// As singletons, DialogueSession and the AdventureSession below are each one shared
			// instance, so all their consumers read and change the same session.
			binder.Bind<Alsanor.Adv5.Dialogues.DialogueSession>().ToSingleton();
			binder.Bind<DialogueConfigService>().ToSingleton();
			binder.Bind<ClueImageService>().ToSingleton();

			// Adventure, spot-the-difference, time attack
			binder.Bind<Alsanor.Adv5.Services.SpotTheDifference.SpotTheDifferenceStateService>().ToSingleton();
			binder.Bind<Alsanor.Adv5.Adventure.AdventureSession>().ToSingleton();

			// Cafe, clubs, profiles, Facebook
			binder.Bind<AlsanorNetworkConfigService>().ToSingleton();
			binder.Bind<ClubConfigService>().ToSingleton();
			binder.Bind<ClubDetailsService>().ToSingleton();
			binder.Bind<MemberDetailService>().ToSingleton();
			binder.Bind<Alsanor.Adv5.PlayerProfiles.PlayerProfileAvatarImageCacheService>().ToSingleton();

			// Mailbox and visiting friends
			binder.Bind<MailboxStateService>().ToSingleton();
			binder.Bind<Alsanor.Adv5.Mailbox.MailboxMessageFactory>().ToSingleton();
			binder.Bind<Alsanor.Adv5.Mailbox.MailboxDownloader>().ToSingleton();
			binder.Bind<FloatingFriendController>().ToSingleton();

			// Tools
			binder.Bind<Alsanor.Adv5.Tools.Service.ConfigService>().ToSingleton();
			binder.Bind<Alsanor.Adv5.Tools.IsoItemFactory>().ToSingleton();
			binder.Bind<Alsanor.Adv5.Tools.StarboxRateSimulatorController>().ToSingleton();
			// The simulator's own state services, beside the game's (the simulation hands them to its commands).
			binder.Bind<Alsanor.Adv5.Tools.SimulatorSeasonalStateService>().ToSingleton();
			binder.Bind<Alsanor.Adv5.Tools.SimulatorStarBoxStateService>().ToSingleton();
			binder.Bind<Alsanor.Adv5.Tools.SimulatorPhotobookStateService>().ToSingleton();

			// Tutorials, aviary, landmarks
			binder.Bind<Alsanor.Adv5.Aviary.AviaryIconDownloader>().ToSingleton();
		}
	}
}
