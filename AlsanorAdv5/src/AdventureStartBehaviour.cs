/*
 * Starts a test adventure scene on its own. It builds a fresh injection binder, binds
 * dependencies, injects itself, and runs synchronous setup commands. It then chains asynchronous
 * start-up steps that end by loading the adventure scene and initialising its controller with a
 * test scene config. Each ContinueWith step runs after the previous one, and some take the
 * previous result, such as the personalisation config and the game state.
 */
using Alsanor.Adv5;
using Alsanor.Adv5.Adventure;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using Alsanor.Coroutines;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdventureStartBehaviour : MonoBehaviour
{
    public StartPrefabs StartPrefabs;

    [Inject]
    public SceneLoader SceneLoader { private get; set; }

    [Inject]
    public InjectionService InjectionService { private get; set; }

    [Inject]
    public IAuthenticator Authenticator { private get; set; }

    [Inject]
    public ITrackingService TrackingService { private get; set; }

    [Inject]
    public IConfigService ConfigService { private get; set; }

    [Inject]
    public IGameStateService GameStateService { private get; set; }

    [Inject]
    public LocalisationService LocalisationService { private get; set; }

    [Inject]
    public IScheduler Scheduler { private get; set; }

    [Inject]
    public LifeCycleService LifeCycleService { private get; set; }
    private InjectionBinder binder;
    private InjectionService injectionService;
    private SceneConfig config;

    void Start()
    {
        // ChapterId is the first three characters of the test scene id; Substring throws if that
        // id is shorter than three characters.
        config = new SceneConfig
        {
            SceneId = TestContentUtils.TestSceneId(),
            ChapterId = TestContentUtils.TestSceneId().Substring(0, 3)
        };
       
        // SetupBinding must come before every use of the [Inject] properties, since only its
        // Inject(this) call fills them.
        SetupBinding();

        InjectionService.Inject(new InitLifeCycleServiceCommand(StartPrefabs.LifeCyclePrefab)).Execute();
        InjectionService.Inject(new InitEventSystemCommand(StartPrefabs.EventSystemPrefab)).Execute();
        InjectionService.Inject(new InitUICameraCommand(StartPrefabs.UICamera)).Execute();

        TrackingService.Init();

        InjectionService.Inject(new InitJsonNetSettingsCommand()).Execute();
        InjectionService.Inject(new InitClientConfigServiceCommand()).Execute();

        // The loading scene is loaded additively before the scheduler, authentication and config
        // steps, so it is present while they run.
        InjectionService.Inject(new PreInitAssetBundleServiceCommand()).Execute()
            .ContinueWith(() => SceneLoader.Load<LoadingController>(typeof(LoadingRoot), LoadSceneMode.Additive, false))
            .ContinueWith(() =>
            {
                // The scheduler is seeded with local time, not UTC, before it is registered with
                // the life-cycle service.
                Scheduler.Init(System.DateTime.Now);
                LifeCycleService.RegisterService(Scheduler);
            })
            .ContinueWith(() => Authenticator.Authenticate())
            .ContinueWith(() => ConfigService.Init())
            .ContinueWith(() => InjectionService.Inject(new LoadPersonalisationConfigCommand()).Execute())
            .ContinueWith((PersonalisationConfig personalisationConfig) => { InjectionService.Inject(new InitConfigServicesCommand(personalisationConfig)).Execute(); })
            .ContinueWith(() => GameStateService.Load())
            .ContinueWith((GameState gameState) =>
            {
                // Migration runs first, so time travel and the state services work on the migrated
                // game state.
                InjectionService.Inject(new MigrateGameStateCommand(gameState)).Execute();
                InjectionService.Inject(new TimeTravelCommand(gameState)).Execute();
                InjectionService.Inject(new InitStateServicesCommand(gameState)).Execute();
            })
            .ContinueWith(() => InjectionService.Inject(new ApplyAdminToolCommandsCommand()).Execute())
            .ContinueWith(() => InjectionService.Inject(new InitAssetBundleServiceCommand()).Execute())
            .ContinueWith(() => { InjectionService.Inject(new InitAudioServiceCommand()).Execute(); })
            .ContinueWith(() => { InjectionService.Inject(new InitBackButtonService()).Execute(); })
            .ContinueWith(() => { LocalisationService.InitLanguage(); })
            .ContinueWith(() => SceneLoader.Load<AdventureController>(typeof(AdventureRoot), LoadSceneMode.Single, true))
            .ContinueWith((AdventureController controller) => controller.Init(config))
            .StartAndCatch();
    }

    private void SetupBinding() 
    {
        binder = new InjectionBinder();
        // Storing the binder in the static StartBehaviour.Binder lets code reading that static use
        // this binder.
        StartBehaviour.Binder = binder;

        // InjectionService is assigned by hand because BindDependenciesCommand needs it before
        // Inject(this) fills the other properties.
        InjectionService = new InjectionService(binder.injector);
        InjectionService.Inject(new BindDependenciesCommand(binder, InjectionService, StartPrefabs)).Execute();
        binder.injector.Inject(this);
    }
}
