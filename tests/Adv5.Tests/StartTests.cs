using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HardReload;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Mailbox;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using Alsanor.Coroutines;
using Alsanor.Services;
using Alsanor.UnityFramework.AdminTool;
using SbsStandIn;
using strange.extensions.injector.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The game's start as the player runs it: the start scene "Start" with StartBehaviour and its
    /// StartPrefabs, run on the frame loop to its end.
    /// </summary>
    public class StartTests : TestGame
    {
        public StartTests() : base(bind: false)
        {
            PublishServerConfig();
        }

        [Fact]
        public void TheStartOpensANewPlayersIslandAndFindsThemAgain()
        {
            Boot();
            var userId = SBS.Authentication.GetUserContext().user_id;
            var currency = Get<CurrencyStateService>();
            var coins = currency.GetUsersAmountOfType(CurrencyType.Coins);
            Assert.Equal(500, coins);
            Assert.True(Get<SceneStateService>().HasUnlocked("001-01"));
            Get<IGameStateService>().Save(() => currency.AddCurrency(new CostConfig { CurrencyType = CurrencyType.Coins, Amount = 25 }));
            Assert.True(Run(Get<IGameStateService>().ForceSaveGameState().Await()));
            var created = ((GameStateService) Get<IGameStateService>()).GameState.MetaState.UserCreated;

            // The app starts again: the same player with the same state.
            CoroutineRunner.Shutdown();
            Engine.Reset();
            Boot();
            Assert.Equal(userId, SBS.Authentication.GetUserContext().user_id);
            Assert.Equal(coins + 25, Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins));
            Assert.Equal(created, ((GameStateService) Get<IGameStateService>()).GameState.MetaState.UserCreated);
        }

        [Fact]
        public void TheAdminToolsHardReloadStartsAgain()
        {
            Boot();
            var userId = SBS.Authentication.GetUserContext().user_id;
            var firstBinder = StartBehaviour.Binder;

            // A command from the admin tool clears the asset cache, which needs a hard reload.
            binder.Bind<IAdminToolService>().ToValue(new PendingCommands(new ClearAssetBundleCacheAdminCommand()));
            var state = Run(injectionService.Inject(new ApplyAdminToolCommandsCommand()).Execute());
            Assert.Equal(BootstrapState.PendingHardReload, state);
            injectionService.Inject(new HardReloadCommand()).Execute().StartAndCatch();

            Boot(load: false);
            Assert.NotSame(firstBinder, StartBehaviour.Binder);
            Assert.Equal(userId, SBS.Authentication.GetUserContext().user_id);
            Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsConstants.CleanAssetCache));
        }

        [Fact]
        public void AnAdminCommandQueuedForThePlayerRunsAtTheNextStartAndLeavesItsLetter()
        {
            Boot();
            var userId = SBS.Authentication.GetUserContext().user_id;

            // The operator queues a gift of diamonds by mail, and publishes the admin letters' config.
            var uuid = SbsAdminTool.Queue(userId, "AddCurrencyMailbox", "{\"type\": \"diamonds\", \"amount\": 25}");
            PublishServerConfig("{\"mailbox\":[{\"messages\":[{\"type\":\"AdminTool\",\"sender\":\"june\"}]}]}");
            CoroutineRunner.Shutdown();
            Engine.Reset();
            Boot();

            var letter = Assert.IsType<AddCurrencyMailboxAdminMessage>(Assert.Single(Get<MailboxStateService>().GetInboxMessages()));
            Assert.Equal(uuid, letter.State.Id);
            Assert.Equal((CurrencyType.Diamonds, 25), (letter.State.CurrencyType, letter.State.Amount));
            // Reported done, the command is not run again.
            Assert.Empty(Run(Get<IAdminToolService>().LoadCommands()));
        }

        [Fact]
        public void TheStartAndAnExceptionTheEngineCaughtReachTheErrorReports()
        {
            // A new process: no error handler is left from an earlier start.
            GlobalErrorHandler.Instance.Dispose();
            Boot();

            // A button whose handler fails: the engine catches and logs the exception.
            var button = new GameObject("Failing").AddComponent<UnityEngine.UI.Button>();
            button.onClick.AddListener(() => throw new InvalidOperationException("the tap failed"));
            UnityEngine.EventSystems.EventSystem.Tap(button.gameObject);

            var file = Path.Combine(DataFolder, "sbs-server", "errors", AppEnvironment.GetCurrent().ErrorAnalyticsGameId + ".json");
            JsonArray Reports() => File.Exists(file) ? (JsonArray) JsonNode.Parse(File.ReadAllText(file)) : new JsonArray();
            Assert.True(Engine.RunUntil(() => Reports().Any(r => (string) r["kind"] == "error"), 900), "no error report reached the server");
            Assert.Contains(Reports(), r => (string) r["kind"] == "start" && (string) r["custom_user_id"] == SBS.Authentication.GetUserContext().user_id);
            var error = Reports().Single(r => (string) r["kind"] == "error")["payload"];
            Assert.Equal(("InvalidOperationException", "the tap failed"), ((string) error["error_class"], (string) error["error_message"]));
        }

        [Fact]
        public void AMinimumVersionTheOperatorRaisesAboveTheAppsEndsTheStartAtTheUpdatePopup()
        {
            // The app is 1.4.0 (client_config); the defaults ask for 1.0.0, the operator now 9.0.0.
            PublishServerConfig("{\"supported_versions\": [{\"client\": {\"Android\": {\"min_version\": \"9.0.0\", \"store_version\": \"9.0.0\"}}}]}");
            Boot(wait: false);
            Assert.True(Engine.RunUntil(() => SceneManager.GetSceneByName("UpdatePopup").isLoaded, 3000), "the update popup did not open");
            Engine.RunFrames(90);
            Assert.False(SceneManager.GetSceneByName("Island").isLoaded);
        }

        /// <summary>
        /// Opens the start scene as the player does (or waits for a hard reload to open it) and runs
        /// frames until that start has finished; the test then uses its binder.
        /// </summary>
        private void Boot(bool load = true, bool wait = true)
        {
            SceneManager.StartSceneBuilder = scene =>
            {
                var start = new GameObject("Start");
                var prefabs = start.AddComponent<StartPrefabs>();
                var holder = new GameObject("Prefabs");
                holder.SetActive(false);
                foreach (var field in typeof(StartPrefabs).GetFields().Where(f => typeof(Component).IsAssignableFrom(f.FieldType)))
                {
                    var blank = new GameObject(field.Name);
                    if (field.FieldType != typeof(Camera)) blank.transform.SetParent(holder.transform);
                    field.SetValue(prefabs, blank.AddComponent(field.FieldType));
                }
                start.AddComponent<StartBehaviour>();
            };
            if (load)
            {
                SceneManager.LoadScene("Start");
            }
            if (!wait) return;

            var previous = StartBehaviour.Binder;
            // The start ends when it has opened the island: the scene "Island" is loaded and its
            // controller has set up the island with its sub-scenes.
            Assert.True(Engine.RunUntil(() => StartBehaviour.Binder != previous && SceneManager.GetSceneByName("Island").isLoaded
                && StartBehaviour.Binder.GetInstance<SceneLoader>().GetLoadedController<IslandController>()?.IsInitialized == true, 3000), "the start did not open the island");
            binder = (InjectionBinder) StartBehaviour.Binder;
            injectionService = Get<InjectionService>();
        }

        private class PendingCommands : IAdminToolService
        {
            private readonly List<AdminToolCommand> commands;

            public PendingCommands(params AdminToolCommand[] commands)
            {
                this.commands = commands.ToList();
            }

            public IEnumerator<List<AdminToolCommand>> LoadCommands()
            {
                return Coroutines.Yield(commands);
            }

            public IEnumerator CompleteCommands(List<AdminToolCommand> completed)
            {
                yield break;
            }
        }
    }
}
