using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.FacebookConnect;
using Alsanor.Adv5.HardReload;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Mailbox;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;
using Alsanor.Services;
using Alsanor.UnityFramework.AdminTool;
using Facebook.Unity;
using SbsStandIn;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The game's start as the player runs it: the start scene "Start" with StartBehaviour and its
    /// StartPrefabs, run on the frame loop to its end. The CDN holds the funnel's first round,
    /// scene 001-01, which a new player's start opens.
    /// </summary>
    public class StartTests : SceneTestGame
    {
        public StartTests()
        {
            PublishServerConfig();
            WriteScene("001-01", HiddenObjectScene(ScreenPicture, new Dictionary<string, int>
            {
                { "cup", 1 }, { "lamp", 1 }, { "book", 1 }, { "vase", 2 }, { "clock", 2 }, { "hat", 3 }
            }, "clue_001_01_a", "clue_001_01_b"));
        }

        [Fact]
        public void TheStartOpensANewPlayersGameAndFindsThemAgain()
        {
            Boot();
            var userId = SBS.Authentication.GetUserContext().user_id;
            var currency = Get<CurrencyStateService>();
            var coins = currency.GetUsersAmountOfType(CurrencyType.Coins);
            Assert.Equal(500, coins);
            Assert.True(Get<SceneStateService>().HasUnlocked("001-01"));
            // The player's name is drawn from the peer names that ship, loaded before the migration.
            var names = Enumerable.Range(0, 6).Select(i => Get<LocalisationService>().GetPeerGroupName(i));
            Assert.Contains(Get<PlayerProfileStateService>().State.JuneName, names.Where(name => !name.StartsWith("peer_names")));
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
        public void ANewPlayerGoesThroughTheFunnelsFirstRoundToTheIslandAndItsGardenChairs()
        {
            WriteBundleFile("dialogues/jj-funnel", "jj-funnel-001.json", "[{\"speaker\": \"june\", \"identifier\": \"funnel.chairs\"}]");
            Boot();
            var tutorial = Get<TutorialStateService>();
            Assert.True(tutorial.IsInGuidedFunnel());
            Assert.Equal("001-01", Get<HiddenObjectSession>().Scene.Id);

            // The first round, played to its end.
            Assert.True(EventSystem.Tap(Get<HiddenObjectTapToStartController>().SceneRoot.StartButton.gameObject));
            Assert.True(Engine.RunUntil(() => Get<SceneScoring>().IsActive, 100));
            // The end-of-round screens load behind the round while it is played.
            var loader = Get<SceneLoader>();
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<SceneHighscoreController>() != null, 100));
            var items = Get<HiddenObjectSceneController>().SceneRoot.SceneParent.GetComponentsInChildren<Transform>(true);
            foreach (var name in new[] { "cup", "lamp", "book", "vase", "clock", "clue_001_01_a" })
            {
                Assert.True(EventSystem.Tap(items.First(item => item.name == name).gameObject));
            }
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<SceneCompleteController>()?.SceneRoot.ClueFoundView.gameObject.activeInHierarchy == true, 200));
            Assert.True(EventSystem.Tap(Get<SceneCompleteController>().SceneRoot.TouchBlocker.gameObject));

            // The round's first star wins a star box, claimed before the funnel leads on.
            var rewardBox = loader.GetLoadedController<RewardBoxPopupController>().SceneRoot;
            Assert.True(Engine.RunUntil(() => EventSystem.Tap(rewardBox.ClaimButton.gameObject) && Get<SceneHighscoreController>().IsTallyComplete, 300));

            // The highscore leads to the island by its island button, taken through the funnel's
            // overlay; then the funnel's shop button, the garden chairs' card in the shop and the
            // confirmation of their placement.
            TapOverlay("the highscore's island button");
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<IslandController>()?.IsInitialized == true, 600));
            Assert.Equal(FunnelConstants.PlaceChairsOnIslandStep, tutorial.GetCurrentStep());
            TapOverlay("the shop button");
            TapOverlay("the chairs' card");
            TapOverlay("the placement's confirmation");
            var isoItems = Get<IsoItemStateService>();
            Assert.True(Engine.RunUntil(() => isoItems.CurrentIsoItems.Any(item => item.Id == FunnelConstants.GardenChairsId), 60), "the chairs were not placed");
            Assert.Equal(FunnelConstants.GardenChairsPosition, isoItems.CurrentIsoItems.Single(item => item.Id == FunnelConstants.GardenChairsId).Origin);

            // The funnel's dialogue, tapped through, ends the funnel's part on the island.
            var dialogue = Get<global::Alsanor.Adv5.Dialogues.DialogueUIController>().SceneRoot;
            Assert.True(Engine.RunUntil(() => dialogue.gameObject.activeInHierarchy, 300), "the funnel's dialogue did not show");
            Assert.Equal("funnel.chairs", dialogue.SpeechBubbleText.text);
            Assert.True(EventSystem.Tap(dialogue.TouchBlocker.gameObject));
            Assert.True(Engine.RunUntil(() => tutorial.GetCurrentStep() == FunnelConstants.UnlockSeasonStep, 300));
            Assert.Null(loader.GetLoadedController<FunnelIslandUIController>());
        }

        [Fact]
        public void TheConsentAskedForIsKeptForTheNextStart()
        {
            var previous = StartBehaviour.Binder;
            Boot(wait: false);
            ConsentPopupRoot popup = null;
            Assert.True(Engine.RunUntil(() => (popup = UnityEngine.Object.FindObjectOfType<ConsentPopupRoot>()) != null
                && popup.gameObject.activeInHierarchy, 3000), "the consent popup did not show");
            Assert.True(EventSystem.Tap(popup.AcceptButton.gameObject));
            AwaitFirstScene(previous);

            // The next start finds the answer and goes on without asking.
            CoroutineRunner.Shutdown();
            Engine.Reset();
            previous = StartBehaviour.Binder;
            Boot(wait: false);
            AwaitFirstScene(previous, answerConsent: false);
        }

        [Fact]
        public void TheStartSetsTheClubsAndTheActivityLogGoingForTheCafesScreens()
        {
            Boot();
            Assert.NotNull(Get<ActivityLogService>().ActivityLog);

            // As the activity log's button opens it: the club browser, with the player's club looked up.
            injectionService.Inject(new global::Alsanor.Adv5.Clubs.OpenClubBrowserCommand()).Execute();
            Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<global::Alsanor.Adv5.Clubs.ClubBrowserRoot>()?.CreateClubButton.gameObject.activeInHierarchy == true, 300),
                "the club browser did not show");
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
        public void TheBackKeyOnTheIslandOpensTheQuitPopup()
        {
            BootPastTheFunnel();
            // The arrival's reminder (to connect Facebook) opens first: the back key closes it, as
            // any popup on top; then, on the island, it asks whether to quit.
            var popups = Get<PopupLoader>();
            Assert.True(Engine.RunUntil(() => popups.HasEntries(), 300));
            Back();
            Assert.True(Engine.RunUntil(() => Get<SceneLoader>().GetLoadedControllers().Where(c => c is IBackButtonHandler && c.HasActiveSceneRoot())
                .All(c => c is IslandController), 120), "the popup on top did not close");
            Back();
            Assert.True(Engine.RunUntil(() => Get<SceneLoader>().GetLoadedController<QuitPopupController>()?.SceneRoot.gameObject.activeSelf == true, 60),
                "the quit popup did not open");
        }

        [Fact]
        public void TheQuitPopupsConfirmSavesSchedulesTheRemindersAndQuits()
        {
            PublishServerConfig("{\"local_notifications\": [{\"id\": \"dlb.collect_reward\", \"local_time\": 600}]}");
            BootPastTheFunnel();
            var revision = ((GameStateService) Get<IGameStateService>()).GameState.MetaState.Revision;

            QuitPopupController popup = null;
            Assert.True(Run(Get<PopupLoader>().Load<QuitPopupRoot, QuitPopupController>(LoadSceneMode.Additive, true, controller =>
            {
                popup = controller;
                return controller.Init();
            }, true).Await()));
            var scheduled = ScheduledNotifications();
            Assert.True(EventSystem.Tap(popup.SceneRoot.ConfirmButton.gameObject));
            Assert.True(Engine.RunUntil(() => Engine.HasQuit, 300), "the app did not quit");
            Assert.True(((GameStateService) Get<IGameStateService>()).GameState.MetaState.Revision > revision);
            Assert.EndsWith("notification.local.dlb.collect_reward", Assert.Single(scheduled));
        }

        [Fact]
        public void TheRemindersAreScheduledInTheBackground()
        {
            PublishServerConfig("{\"local_notifications\": [{\"id\": \"dlb.collect_reward\", \"local_time\": 600}]}");
            BootPastTheFunnel();
            var scheduled = ScheduledNotifications();

            Engine.Pause(true);
            Assert.Single(scheduled);
        }

        /// <summary>
        /// The notifications that the device's notification service logs as scheduled from now on.
        /// </summary>
        private static List<string> ScheduledNotifications()
        {
            var scheduled = new List<string>();
            NLog.LoggerFactory.AddAppender((logger, level, message) =>
            {
                if (logger.name == nameof(DesktopNotificationService) && message.Contains("notification "))
                {
                    scheduled.Add(message);
                }
            });
            return scheduled;
        }

        [Fact]
        public void TheEventsTrackedOnceTheConfigIsLoadedCarryThePlayersABTestGroups()
        {
            PlayerPrefs.SetString("ABGroups", "network=b");
            Boot();

            var tracked = File.ReadAllLines(Path.Combine(DataFolder, "tracking", "events.jsonl")).Select(line => JsonNode.Parse(line)).ToList();
            Assert.NotEmpty(tracked);
            Assert.Equal("network=b", (string) tracked.Last()["data"]["ab_groups"]);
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
            Assert.True(Engine.RunUntil(() => Reports().Any(r => (string) r["payload"]["error_class"] == "InvalidOperationException"), 900), "no error report reached the server");
            Assert.Contains(Reports(), r => (string) r["kind"] == "start" && (string) r["custom_user_id"] == SBS.Authentication.GetUserContext().user_id);
            var error = Reports().Single(r => (string) r["payload"]["error_class"] == "InvalidOperationException")["payload"];
            Assert.Equal("the tap failed", (string) error["error_message"]);
        }

        [Fact]
        public void AWarningAndAnErrorLoggedReachTheErrorReportsWithTheirSeverities()
        {
            Boot();
            var log = NLog.Log.Logger<StartTests>();
            log.Warn("the test warns");
            log.Error("the test fails");

            var file = Path.Combine(DataFolder, "sbs-server", "errors", AppEnvironment.GetCurrent().ErrorAnalyticsGameId + ".json");
            string Severity(string message) => (File.Exists(file) ? (JsonArray) JsonNode.Parse(File.ReadAllText(file)) : new JsonArray())
                .Select(r => r["payload"]).Where(p => (string) p?["error_message"] == message).Select(p => (string) p["severity"]).SingleOrDefault();
            Assert.True(Engine.RunUntil(() => Severity("the test fails") != null, 900), "no error report reached the server");
            Assert.Equal(("Warning", "Error"), (Severity("the test warns"), Severity("the test fails")));
        }

        [Fact]
        public void AStartAndARestartChangeTheStateOnlyInItsTransactions()
        {
            var errors = new List<string>();
            NLog.LogDelegate record = (logger, level, message) => { if (level == NLog.LogLevel.Error) errors.Add(message); };
            NLog.LoggerFactory.AddAppender(record);
            try
            {
                Boot();
                Assert.True(Run(Get<IGameStateService>().ForceSaveGameState().Await()));
                CoroutineRunner.Shutdown();
                Engine.Reset();
                Boot();
            }
            finally
            {
                NLog.LoggerFactory.RemoveAppender(record);
            }
            Assert.DoesNotContain("Not in WriteMode", errors);
        }

        [Fact]
        public void AMinimumVersionTheOperatorRaisesAboveTheAppsEndsTheStartAtTheUpdatePopup()
        {
            // The app is 1.4.0 (client_config); the defaults ask for 1.0.0, the operator now 9.0.0.
            PublishServerConfig("{\"supported_versions\": [{\"client\": {\"Android\": {\"min_version\": \"9.0.0\", \"store_version\": \"9.0.0\"}}}]}");
            Boot(wait: false);
            Assert.True(Engine.RunUntil(() =>
            {
                AcceptConsentIfAsked();
                return SceneManager.GetSceneByName("UpdatePopup").isLoaded;
            }, 3000), "the update popup did not open");
            Engine.RunFrames(90);
            Assert.False(SceneManager.GetSceneByName("Island").isLoaded);
        }

        [Fact]
        public void AStoreVersionAboveTheAppsOffersTheUpdateWhoseCloseGoesOnToTheIsland()
        {
            PublishServerConfig("{\"supported_versions\": [{\"client\": {\"Android\": {\"min_version\": \"1.0.0\", \"store_version\": \"9.0.0\"}}}]}");
            var previous = StartBehaviour.Binder;
            Boot(wait: false);
            UnityEngine.UI.Button Close() => UnityEngine.Object.FindObjectOfType<global::Alsanor.Adv5.ForceUpdate.UpdatePopupRoot>()?.CloseButton;
            Assert.True(Engine.RunUntil(() =>
            {
                AcceptConsentIfAsked();
                return Close() != null && Close().gameObject.activeInHierarchy;
            }, 3000), "the update popup did not offer its close button");
            Engine.RunFrames(90);
            Assert.False(SceneManager.GetSceneByName("Island").isLoaded);

            Assert.True(EventSystem.Tap(Close().gameObject));
            AwaitFirstScene(previous);
            Assert.False(SceneManager.GetSceneByName("UpdatePopup").isLoaded);
        }

        [Fact]
        public void TheGameTextsComeFromTheCdnInTheLanguageChosen()
        {
            WriteBundleFile("locale/game-locale", "Assets/Content/locales/en/texts.json", "{\"popup.settings.title\": \"Settings\"}");
            WriteBundleFile("locale/game-locale", "Assets/Content/locales/de/texts.json", "{\"popup.settings.title\": \"Einstellungen\"}");
            PlayerPrefsUtil.SetString(PlayerPrefsConstants.LocalisationIsoCode, "de");
            Boot();
            Assert.Equal("Einstellungen", Get<LocalisationService>().GetText("popup.settings.title"));
        }

        [Fact]
        public void FacebookOnASecondDeviceMergesTheStatesAndReloadsAndLogsOut()
        {
            // The first player connects Facebook, which the game reloads for.
            FB.StandInReset();
            Boot();
            var first = SBS.Authentication.GetUserContext().user_id;
            injectionService.Inject(new LoginWithFacebookCommand("settings")).Execute().StartAndCatch();
            Assert.True(EventSystem.Tap(Shown<FacebookConnectSuccessPopupRoot>().OkayButton.gameObject));
            Boot(load: false);
            Assert.True(Get<IFacebookService>().IsLoggedIn());

            // Another player's device connects the same account: of the two states, the first
            // player's is kept, and after the reload this device plays it.
            SBS.Authentication.Logout();
            CoroutineRunner.Shutdown();
            Engine.Reset();
            Boot();
            Assert.NotEqual(first, SBS.Authentication.GetUserContext().user_id);
            injectionService.Inject(new LoginWithFacebookCommand("settings")).Execute().StartAndCatch();
            var merge = Shown<GameStateMergePopupRoot>();
            Assert.Equal("1", merge.RemoteCard.JuneLevelText.text);
            Assert.True(EventSystem.Tap(merge.RemoteCard.ChooseButton.gameObject));
            Assert.True(EventSystem.Tap(merge.ConfirmationScreen.ConfirmButton.gameObject));
            Assert.True(EventSystem.Tap(Shown<FacebookConnectSuccessPopupRoot>().OkayButton.gameObject));
            Boot(load: false);
            Assert.Equal(first, SBS.Authentication.GetUserContext().user_id);

            // Logging out leaves Facebook and the player; the reload starts a new player.
            injectionService.Inject(new LogoutFromFacebookAndDeleteUserCommand()).Execute().StartAndCatch();
            Boot(load: false);
            Assert.False(Get<IFacebookService>().IsLoggedIn());
            Assert.NotEqual(first, SBS.Authentication.GetUserContext().user_id);
        }

        /// <summary>The popup of that root once it is on screen.</summary>
        private static T Shown<T>() where T : Component
        {
            T root = null;
            Assert.True(Engine.RunUntil(() => (root = UnityEngine.Object.FindObjectOfType<T>()) != null && root.gameObject.activeInHierarchy, 600), typeof(T).Name + " is not shown");
            Engine.RunFrames(30);
            return root;
        }

        /// <summary>
        /// Opens the start scene as the player does (or waits for a hard reload to open it) and runs
        /// frames until that start has finished; the test then uses its binder.
        /// </summary>
        private void Boot(bool load = true, bool wait = true)
        {
            var previous = StartBehaviour.Binder;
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

            AwaitFirstScene(previous);
        }

        /// <summary>The device's back key, down for a frame.</summary>
        private static void Back()
        {
            Input.PressKey(KeyCode.Escape);
            Engine.Frame();
        }

        /// <summary>
        /// A player past the funnel: a new player's game, its step moved on and saved, started
        /// again (the start opens the island).
        /// </summary>
        private void BootPastTheFunnel()
        {
            Boot();
            injectionService.Inject(new UpdateTutorialStepCommand(FunnelConstants.UnlockSeasonStep)).Execute();
            Assert.True(Run(Get<IGameStateService>().ForceSaveGameState().Await()));
            CoroutineRunner.Shutdown();
            Engine.Reset();
            Boot();
        }

        /// <summary>
        /// The start (of a binder other than previous) ends when it has opened the island (the
        /// scene "Island" loaded and its controller done with its sub-scenes), or for a player in
        /// the funnel its first round (waiting for the tap to start); the test then uses its binder.
        /// </summary>
        private void AwaitFirstScene(IInjectionBinder previous, bool answerConsent = true)
        {
            bool Opened<T>() where T : ISceneController => StartBehaviour.Binder.GetInstance<SceneLoader>().GetLoadedController<T>()?.IsInitialized == true;
            Assert.True(Engine.RunUntil(() =>
            {
                if (answerConsent) AcceptConsentIfAsked();
                return StartBehaviour.Binder != previous
                    && (SceneManager.GetSceneByName("Island").isLoaded && Opened<IslandController>() || Opened<HiddenObjectController>());
            }, 3000), "the start did not open the island or the funnel's first round");
            binder = (InjectionBinder) StartBehaviour.Binder;
            injectionService = Get<InjectionService>();
        }

        /// <summary>A new player accepts the consent popup (switched on in the defaults) where it shows.</summary>
        private static void AcceptConsentIfAsked()
        {
            var consent = UnityEngine.Object.FindObjectOfType<ConsentPopupRoot>();
            if (consent != null && consent.gameObject.activeInHierarchy) EventSystem.Tap(consent.AcceptButton.gameObject);
        }

        /// <summary>
        /// Taps the button that the funnel's touch overlay shows over the tap it waits for, once it
        /// shows, and waits until the overlay has taken it.
        /// </summary>
        private static void TapOverlay(string what)
        {
            GameObject Shown() => PathologicalGames.PoolManager.Pools["TouchOverlay"].GetComponentsInChildren<UnityEngine.UI.Button>()
                .Select(button => button.gameObject).FirstOrDefault();
            Assert.True(Engine.RunUntil(() => Shown() != null, 600), what + " was not awaited");
            var shown = Shown();
            Assert.True(EventSystem.Tap(shown));
            Assert.True(Engine.RunUntil(() => !shown.activeInHierarchy, 60), what + ": the tap was not taken");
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
