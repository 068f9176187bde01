using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using Alsanor.Coroutines;
using Alsanor.Services;
using SbsStandIn;
using strange.extensions.injector.impl;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// What every test of the game starts from: a folder of its own (the data folder ADV5_DATA in
    /// it), the engine reset, and the program's binder as AdventureStartBehaviour.SetupBinding makes
    /// it with BindDependenciesCommand; routines are run to their end on the frame loop.
    /// </summary>
    public abstract class TestGame : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "adv5-tests", Guid.NewGuid().ToString("N"));
        private readonly string previousData = Environment.GetEnvironmentVariable("ADV5_DATA");
        private readonly string previousSbsKey = Environment.GetEnvironmentVariable(AppEnvironment.SbsPublicKeyVariable);
        protected InjectionBinder binder;
        protected InjectionService injectionService;

        protected TestGame(bool bind = true)
        {
            Environment.SetEnvironmentVariable("ADV5_DATA", DataFolder);
            // The game server's HTTP front, once a run, on a free port that the SDK is handed through its setting.
            SbsHttpServer.Start(0);
            Environment.SetEnvironmentVariable(global::Alsanor.Core.Network.SbsSettings.UrlVariable, SbsHttpServer.Url);
            Engine.Reset();
            if (bind)
            {
                SetupBinding();
            }
        }

        protected string DataFolder => Path.Combine(Folder, "data");

        public virtual void Dispose()
        {
            CoroutineRunner.Shutdown();
            Engine.Reset();
            Environment.SetEnvironmentVariable("ADV5_DATA", previousData);
            Environment.SetEnvironmentVariable(AppEnvironment.SbsPublicKeyVariable, previousSbsKey);
            // The server stand-in may still be answering a request of the run, writing into the folder as it is deleted.
            for (var tries = 0; Directory.Exists(Folder); tries++)
            {
                try { Directory.Delete(Folder, true); }
                catch (IOException) when (tries < 20) { System.Threading.Thread.Sleep(100); }
            }
        }

        /// <summary>A new binder, bound by the program's BindDependenciesCommand.</summary>
        protected void SetupBinding()
        {
            var startPrefabs = new GameObject("Start").AddComponent<StartPrefabs>();
            binder = new InjectionBinder();
            injectionService = new InjectionService(binder.injector);
            injectionService.Inject(new BindDependenciesCommand(binder, injectionService, startPrefabs)).Execute();
        }

        protected T Get<T>()
        {
            return binder.GetInstance<T>();
        }

        public static T Run<T>(IEnumerator<T> routine)
        {
            var future = Coroutines.Start(routine);
            Assert.True(Engine.RunUntil(() => future.IsCompleted, 600), "the routine did not finish");
            if (future.Error != null) throw new Exception("the routine failed", future.Error);
            return future.Value;
        }

        /// <summary>
        /// The island as the start opens it: the blur scene loaded on its own first (boot scenes
        /// are kept), then the island in place of every other scene.
        /// </summary>
        protected IslandController LoadIsland()
        {
            PutTheIslandBackgroundsInTheCdn();
            LoadTheLoadingScreen();
            Run(injectionService.Inject(new InitBlurControllerCommand()).Execute());
            return Run(Get<SceneLoader>().Load<IslandController>(typeof(IslandRoot), UnityEngine.SceneManagement.LoadSceneMode.Single, false));
        }

        /// <summary>
        /// The first island's grid as IslandController sets it up, from the view config its root holds.
        /// </summary>
        protected void InitGridmap()
        {
            Get<IslandViewConfigService>().Init(JsonUtility.FromJson<IslandViewConfig>(Resources.Load<TextAsset>("island_view_config").text));
            injectionService.Inject(new InitGridmapCommand(IslandId.Island_1)).Execute();
        }

        /// <summary>
        /// The loading screen as the start loads it (the island's scenery reports its download to it).
        /// </summary>
        protected void LoadTheLoadingScreen()
        {
            Run(Get<SceneLoader>().Load<global::Alsanor.Adv5.Loading.LoadingController>(typeof(global::Alsanor.Adv5.Loading.LoadingRoot),
                UnityEngine.SceneManagement.LoadSceneMode.Additive, false));
        }

        /// <summary>
        /// The islands' backgrounds (art) in the CDN folder, whose scenery holds the static items.
        /// </summary>
        protected void PutTheIslandBackgroundsInTheCdn()
        {
            foreach (var island in new[] { IslandId.Island_1, IslandId.Island_2 })
            {
                var path = Path.Combine(Get<AssetBundleService>().BundleFolder, island.ToAssetBundleName(1), island.ToAssetName());
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, string.Empty);
            }
        }

        /// <summary>
        /// The generic popup's scene holds a button background per GenericPopupButtonColor: art
        /// that the blank scene lacks, given to each such scene as it loads.
        /// </summary>
        protected static void GiveGenericPopupsTheirBackgrounds()
        {
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
            {
                foreach (var generic in scene.GetRootGameObjects().Select(go => go.GetComponent<global::Alsanor.Adv5.Shared.GenericPopupRoot>()).Where(p => p != null))
                    generic.ButtonBackgrounds = Enum.GetNames(typeof(global::Alsanor.Adv5.Shared.GenericPopupButtonColor)).Select(n => new Sprite { name = n }).ToArray();
            };
        }

        public static void Run(System.Collections.IEnumerator routine)
        {
            var future = Coroutines.Start(routine);
            Assert.True(Engine.RunUntil(() => future.IsCompleted, 600), "the routine did not finish");
            if (future.Error != null) throw new Exception("the routine failed", future.Error);
        }

        /// <summary>The game server's SDK set up and signed in; gives the user's id.</summary>
        public static string SignIn()
        {
            SBS.Init("adv5-test");
            Assert.True(Run(SBS.Authentication.Authenticate(5)));
            return SBS.Authentication.GetUserContext().user_id;
        }

        /// <summary>
        /// The game server's operator deploys the game's config, as the player does: the game's
        /// defaults (each file of Resources/config the section of its name), the given sections in
        /// place of theirs; and the app gets the server's key to check it with.
        /// </summary>
        public static void PublishServerConfig(string json = "{}")
        {
            var config = new JsonObject();
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "config"), "*.json"))
                config[Path.GetFileNameWithoutExtension(file)] = JsonNode.Parse(File.ReadAllText(file));
            foreach (var section in JsonNode.Parse(json).AsObject().ToList()) config[section.Key] = section.Value?.DeepClone();
            SbsServer.PublishConfig(AppEnvironment.GetCurrent().SBSGameId, config.ToJsonString());
            Environment.SetEnvironmentVariable(AppEnvironment.SbsPublicKeyVariable, SbsServer.ConfigPublicKey());
        }

        /// <summary>
        /// The boot's config steps, as StartBehaviour runs them: the server's config published
        /// and loaded, the client and server config handed to the config services.
        /// </summary>
        protected void LoadConfig(string serverConfig = "{}")
        {
            PublishServerConfig(serverConfig);
            injectionService.Inject(new InitClientConfigServiceCommand()).Execute();
            Run(Get<IConfigService>().Init());
            injectionService.Inject(new InitConfigServicesCommand(new PersonalisationConfig())).Execute();
        }

        /// <summary>
        /// The boot's state steps: the saved state (a new player's when none) loaded, migrated,
        /// time-travelled and handed to the state services; the time-limited event matched to its config.
        /// </summary>
        protected GameState LoadState()
        {
            var gameState = Run(Get<IGameStateService>().Load());
            injectionService.Inject(new MigrateGameStateCommand(gameState)).Execute();
            injectionService.Inject(new TimeTravelCommand(gameState)).Execute();
            injectionService.Inject(new InitStateServicesCommand(gameState)).Execute();
            injectionService.Inject(new InitTimeLimitedEventCommand()).Execute();
            return gameState;
        }

        /// <summary>A start of the app: the engine reset and the SDK signed in anew.</summary>
        public static string StartAndSignIn()
        {
            Engine.Reset();
            return SignIn();
        }
    }
}
