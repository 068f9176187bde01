using System;
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.ForceUpdate;
using Alsanor.Adv5.HardReload;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.SceneBrowser;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.Start
{
    /// <summary>
    /// The behaviour of the start scene "Start", which the app opens at launch and every hard
    /// reload opens again: builds the injector, sets the services going in the order their
    /// dependencies need, shows the loading screen, signs in, loads the config and the player's
    /// state, and opens the island (a new player's start opens the funnel's first round). A forced
    /// update ends the start at the update popup, an optional one goes on once its popup is closed,
    /// and the admin tool's commands may ask for a hard
    /// reload instead.
    /// </summary>
    public class StartBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The binder of the running start (replaced by every start).
        /// </summary>
        public static IInjectionBinder Binder { get; set; }

        public StartPrefabs StartPrefabs;

        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public IAuthenticator Authenticator { private get; set; }
        [Inject] public ITrackingService TrackingService { private get; set; }
        [Inject] public IConfigService ConfigService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public LifeCycleService LifeCycleService { private get; set; }
        [Inject] public SupportedVersionConfigService SupportedVersionConfigService { private get; set; }
        [Inject] public FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }
        [Inject] public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }
        [Inject] public CrashReportService CrashReportService { private get; set; }
        [Inject] public IVideoAdsService VideoAdsService { private get; set; }
        [Inject] public ActivityLogService ActivityLogService { private get; set; }
        [Inject] public TutorialStateService TutorialStateService { private get; set; }
        [Inject] public SceneConfigService SceneConfigService { private get; set; }

        void Start()
        {
            SetupBinding();

            // What needs neither the server nor the config, before anything can log or fail.
            Run(new InitLoggerCommand());
            Run(new InitErrorAnalyticsCommand());
            Run(new InitGlobalErrorHandlerCommand());
            Run(new InitLifeCycleServiceCommand(StartPrefabs.LifeCyclePrefab));
            Run(new InitEventSystemCommand(StartPrefabs.EventSystemPrefab));
            Run(new InitUICameraCommand(StartPrefabs.UICamera));
            Run(new CleanAssetCacheCommand());
            Run(new InitRectMaskCommand());
            Run(new InitSpriteLibraryCommand(StartPrefabs.IconsSpriteLibrary));
            TrackingService.Init();
            Run(new InitJsonNetSettingsCommand());
            Run(new InitClientConfigServiceCommand());

            InjectionService.Inject(new PreInitAssetBundleServiceCommand()).Execute()
                // The texts that ship with the app (the loading screen's, the popups' before the
                // island, the peer names that a new player's migration draws a name from).
                .ContinueWith(() => InjectionService.Inject(new InitBundledLocalesCommand()).Execute())
                // The game's texts from the CDN, in the language chosen above.
                .ContinueWith(() => InjectionService.Inject(new InitGameLocalesCommand()).Execute())
                .ContinueWith(() => SceneLoader.Load<LoadingController>(typeof(LoadingRoot), LoadSceneMode.Additive, false))
                .ContinueWith((LoadingController loadingController) => loadingController.Display(false))
                .ContinueWith(() =>
                {
                    Scheduler.Init(DateTime.Now);
                    LifeCycleService.RegisterService(Scheduler);
                    CrashReportService.CheckOldAndSetNewSessionMarker(Scheduler.UtcNow);
                })
                .ContinueWith(() => Authenticator.Authenticate())
                .ContinueWith(() =>
                {
                    Run(new UpdateLoadingScreenSBSIdCommand());
                    Run(new InitIdentityServiceCommand());
                    // The start report carries the signed-in player.
                    ErrorAnalyticsService.NotifyStart();
                })
                .ContinueWith(() => ConfigService.Init())
                .ContinueWith(() => InjectionService.Inject(new LoadPersonalisationConfigCommand()).Execute())
                .ContinueWith((PersonalisationConfig personalisationConfig) =>
                {
                    Run(new InitConfigServicesCommand(personalisationConfig));
                    TrackingService.SetAbTestGroups(ConfigService.ABTestGroups());
                    Run(new UpdateLoggerCommand());
                    Run(new InitFrameRateCommand());
                })
                .ContinueWith(() => GameStateService.Load())
                .ContinueWith((GameState gameState) =>
                {
                    // Migration first, so time travel and the state services see the migrated state.
                    Run(new MigrateGameStateCommand(gameState));
                    Run(new TimeTravelCommand(gameState));
                    Run(new InitStateServicesCommand(gameState));
                    Run(new InitTimeLimitedEventCommand());
                })
                // The consent is read from the loaded state (MetaStateService).
                .ContinueWith(() => InjectionService.Inject(new CheckAndUpdateConsentCommand()).Execute())
                .ContinueWith(() => SupportedVersionConfigService.NeedsUpdate() ? ShowUpdatePopup()
                    : SupportedVersionConfigService.CanUpdate() ? ShowOptionalUpdatePopup() : ApplyAdminToolCommands())
                .StartAndCatch();
        }

        /// <summary>
        /// A version the server no longer supports goes no further than the update popup.
        /// </summary>
        private IEnumerator ShowUpdatePopup()
        {
            return SceneLoader.Load<UpdatePopupController>(typeof(UpdatePopupRoot), LoadSceneMode.Additive, false)
                .ContinueWith(() => Run(new HideLoadingScreenCommand()));
        }

        /// <summary>
        /// A newer version in the store is offered; once the popup is closed the start goes on.
        /// </summary>
        private IEnumerator ShowOptionalUpdatePopup()
        {
            return SceneLoader.Load<UpdatePopupController>(typeof(UpdatePopupRoot), LoadSceneMode.Additive, false)
                .ContinueWith(popup =>
                {
                    Run(new HideLoadingScreenCommand());
                    return popup.WaitForClose();
                })
                .ContinueWith(() => SceneLoader.UnloadAsync(typeof(UpdatePopupRoot)))
                .ContinueWith(() => SceneLoader.GetLoadedController<LoadingController>().Display(false))
                .ContinueWith(() => ApplyAdminToolCommands());
        }

        private IEnumerator ApplyAdminToolCommands()
        {
            return InjectionService.Inject(new ApplyAdminToolCommandsCommand()).Execute()
                .ContinueWith(state => state == BootstrapState.PendingHardReload
                    ? InjectionService.Inject(new HardReloadCommand()).Execute()
                    : StartServices());
        }

        /// <summary>
        /// The services that need the player's state, then the island.
        /// </summary>
        private IEnumerator StartServices()
        {
            return InjectionService.Inject(new InitAssetBundleServiceCommand()).Execute()
                .ContinueWith(() =>
                {
                    Run(new InitAudioServiceCommand());
                    Run(new InitBackButtonService());
                })
                .ContinueWith(() => InjectionService.Inject(new InitBlurControllerCommand()).Execute())
                .ContinueWith(() => InjectionService.Inject(new InitFacebookServiceCommand()).Execute())
                .ContinueWith(() =>
                {
                    Run(new InitFirebaseServiceCommand());
                    Run(new InitAdjustServiceCommand());
                    Run(new InitHelpshiftServiceCommand());
                    Run(new InitInAppPurchasingServiceCommand());
                    Run(new InitLocalNotificationServiceCommand());
                    Run(new InitPushNotificationServiceCommand());
                    Run(new InitSocialFriendsServiceCommand());
                    Run(new InitPeerGroupServiceCommand());
                    Run(new InitPubSubCommand());
                    // The subscriptions need the connection that InitPubSubCommand makes only here.
                    if (FeatureSwitchesConfigService.IsPubSubEnabled() || AppEnvironment.GetCurrent() == AppEnvironment.CI)
                    {
                        Run(new InitPubSubDrinksCommand());
                        Run(new InitPubSubHeartsCommand());
                    }
                    Run(new Clubs.InitClubsCommand());
                    ActivityLogService.Init();
                    // Logs the drinks that ran out while away; needs the activity log above.
                    Run(new InitActivityLogCommand());
                })
                .ContinueWith(() => InjectionService.Inject(new InitAchievementServiceCommand()).Execute())
                .ContinueWith(() =>
                {
                    // The video ads' start runs the Soomla service's once the ads are ready.
                    VideoAdsService.PreInit();
                    Run(new InitVideoAdsAndDependenciesCommnd());
                    Run(new EnableHardReloadCommand());
                    LifeCycleService.OnHardReloadRequested += HardReload;
                })
                .ContinueWith(() => OpenFirstScene());
        }

        /// <summary>
        /// The island; a new player first goes through the funnel, which starts with its first
        /// round.
        /// </summary>
        private IEnumerator OpenFirstScene()
        {
            if (!TutorialStateService.IsInGuidedFunnel())
            {
                return SceneLoader.Load<IslandController>(typeof(IslandRoot), LoadSceneMode.Single, false);
            }

            Run(new PlaySceneCommand(SceneConfigService.GetConfig(FunnelConstants.FirstSceneId)));
            return Coroutines.Coroutines.Empty();
        }

        private void HardReload()
        {
            LifeCycleService.OnHardReloadRequested -= HardReload;
            InjectionService.Inject(new HardReloadCommand()).Execute().StartAndCatch();
        }

        private void Run(ICommand command)
        {
            InjectionService.Inject(command).Execute();
        }

        /// <summary>
        /// A new binder for this start, bound by BindDependenciesCommand; then this behaviour is
        /// injected.
        /// </summary>
        private void SetupBinding()
        {
            if (StartPrefabs == null)
            {
                StartPrefabs = GetComponent<StartPrefabs>();
            }

            var binder = new InjectionBinder();
            Binder = binder;
            InjectionService = new InjectionService(binder.injector);
            InjectionService.Inject(new BindDependenciesCommand(binder, InjectionService, StartPrefabs)).Execute();
            binder.injector.Inject(this);
        }
    }
}
