using System.IO;
using System.Linq;
using Alsanor.Adv5.ConnectionPopup;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.SceneBrowser;
using Alsanor.Adv5.Services;
using Alsanor.Services.AssetBundleManager;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The scene browser over the island, the hidden-object scene it starts, also once its
    /// missing bundle is there, with its end-of-round screens, and the volume browser it opens
    /// (these need the island's scene loop: IslandController, the pause's way back).
    /// </summary>
    public partial class ScenePlayTests
    {
        [Fact]
        public void ASceneStartedFromItsCardSpendsItsEnergyAndOpens()
        {
            StartGame();
            var energy = Get<EnergyStateService>();
            var before = energy.EnergyState.CurrentEnergy;

            var loader = TapSceneCard();
            Assert.Equal(before - energy.GetEnergyPerScene(), energy.EnergyState.CurrentEnergy);
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<HiddenObjectController>() != null &&
                loader.GetLoadedController<HiddenObjectController>().IsInitialized, 300));
            Assert.Equal("001-01", Get<HiddenObjectSession>().Scene.Id);
            Assert.True(Get<HiddenObjectTapToStartController>().SceneRoot.gameObject.activeInHierarchy);

            // The pause menu, loaded once the round has started, shows only on pause.
            Assert.True(EventSystem.Tap(Get<HiddenObjectTapToStartController>().SceneRoot.StartButton.gameObject));
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<HiddenObjectPauseController>() != null &&
                !loader.GetLoadedController<HiddenObjectPauseController>().SceneRoot.gameObject.activeSelf, 100));
            var pause = Get<HiddenObjectPauseController>().SceneRoot.gameObject;
            Assert.True(EventSystem.Tap(Get<HiddenObjectUIController>().SceneRoot.PauseButton.gameObject));
            Assert.True(pause.activeSelf);
            Assert.True(EventSystem.Tap(Get<HiddenObjectPauseController>().SceneRoot.ResumeButton.gameObject));
            Assert.False(pause.activeSelf);
        }

        [Fact]
        public void TheEnergyDiscountButtonOpensItsPopupOverTheBrowserAndItsVideoHalvesASceneEnergy()
        {
            // Scene 002-01 unlocked, the discount's tutorial seen, too little energy for a scene;
            // the video ads going as the start sets them.
            StartGame();
            var energy = Get<EnergyStateService>();
            Get<IGameStateService>().Save(() =>
            {
                Get<SceneStateService>().Unlock("002-01");
                ((GameStateService) Get<IGameStateService>()).GameState.UserState.Tutorial.EnergyDiscountState = global::Alsanor.Adv5.Tutorial.FunnelEnergyDiscountState.HasSeenTutorial;
                energy.EnergyState.CurrentEnergy = 5;
            });
            Get<IVideoAdsService>().PreInit();
            injectionService.Inject(new global::Alsanor.Adv5.Island.InitVideoAdsAndDependenciesCommnd()).Execute();
            var loader = LoadLoadingScreenAndHud();
            injectionService.Inject(new global::Alsanor.Adv5.Island.OpenSceneBrowserFromIslandCommand(null)).Execute();
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<SceneBrowserController>() is { } b && b.SceneRoot.gameObject.activeSelf, 100));

            Assert.True(EventSystem.Tap(Get<SceneBrowserController>().SceneRoot.EnergyDiscountView.Button.gameObject));
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<EnergyDiscountPopupController>() is { } p && p.SceneRoot.gameObject.activeSelf, 100));
            Assert.True(EventSystem.Tap(Get<EnergyDiscountPopupController>().SceneRoot.WatchButton.gameObject));
            Assert.True(Engine.RunUntil(() => energy.AreScenesDiscounted(), 300));
            Assert.Equal(5, energy.GetEnergyPerScene());
        }

        [Fact]
        public void ASceneWhoseBundleIsMissingOffersARetryWhichOpensItOnceTheBundleIsThere()
        {
            var bundle = Path.Combine(Folder, "cdn", Platform.GetPlatformName(), "chapters", "001", "scene-001-01");
            Directory.Move(bundle, bundle + ".aside");
            StartGame();

            var loader = TapSceneCard();
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<ConnectionPopupController>() != null &&
                loader.GetLoadedController<ConnectionPopupController>().SceneRoot.gameObject.activeSelf, 300));
            Assert.False(loader.GetLoadedController<HiddenObjectController>().IsInitialized);

            Directory.Move(bundle + ".aside", bundle);
            Assert.True(EventSystem.Tap(loader.GetLoadedController<ConnectionPopupController>().SceneRoot.ButtonRetry.gameObject));
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<HiddenObjectController>().IsInitialized, 300));
            Assert.True(Get<HiddenObjectTapToStartController>().SceneRoot.gameObject.activeInHierarchy);
        }

        [Fact]
        public void AFinishedRoundSavesItsRewardsAndItsHighscoreScreenShowsTheStarBoxAndTheLeaderboardAndLeadsBackToTheIsland()
        {
            // A friend of the player's peer group whose best score of the scene is 9000.
            StartGame();
            Run(Get<PeerGroupService>().LoadFriends());
            Run(global::Alsanor.Services.SBS.KeyValueStore.WriteJsonToBucket("chapterstate_001", "{\"id\": \"001\", \"hs\": [9000, 0, 0, 0, 0, 0]}", 1, (mine, server) => mine));
            global::Alsanor.Services.SBS.Authentication.Logout();

            // A token event running, whose tokens a round always drops (five).
            var start = new System.DateTimeOffset(Start).ToUnixTimeSeconds();
            var loader = OpenSceneFromItsCard("{\"tle_events\": [{\"events\": [{\"uid\": \"spring_tokens\", \"type\": \"token_event\", " +
                "\"variant\": \"tokens\", \"start\": " + start + ", \"end\": " + (start + 86400) + "}], " +
                "\"token_event\": {\"tokens\": {\"ho\": true, \"rate\": 1, \"amount\": 5, \"milestones\": [10]}}}]}");
            Run(Get<SocialFriendsService>().LoadFriendsListAsync());
            var coins = Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins);
            foreach (var name in new[] { "cup", "lamp", "book", "vase", "clock", "clue_001_01_a" })
            {
                Assert.True(EventSystem.Tap(FindInScene(name)));
            }

            // FinishSceneCommand has settled the round: the scene's highscore, the coins of the
            // score and of the chest found in it, and the event's tokens.
            var scene = Get<SceneStateService>().GetScene("001-01");
            Assert.Equal((long)Get<SceneScoring>().GetTotalScore(), scene.Highscore);
            var chestCoins = Get<HiddenObjectSession>().ItemsWithChests.Values.Select(chest => chest.Reward.Config)
                .Where(reward => reward.Type == RewardType.Currency && reward.Id == "coins").Sum(reward => reward.Amount);
            Assert.Equal(coins + Get<SceneScoring>().TotalCoins().Amount + chestCoins,
                Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins));
            Assert.Equal(5, Get<TimeLimitedEventStateService>().State.Progress);

            // The clue-found animation, skipped with a tap, then the dialogue after the round.
            var complete = Get<SceneCompleteController>().SceneRoot;
            Assert.True(Engine.RunUntil(() => complete.ClueFoundView.gameObject.activeInHierarchy, 200));
            Assert.True(EventSystem.Tap(complete.TouchBlocker.gameObject));
            var highscore = Get<SceneHighscoreController>();
            var dialogue = Get<global::Alsanor.Adv5.Dialogues.DialogueUIController>().SceneRoot;
            var rewardBox = loader.GetLoadedController<RewardBoxPopupController>().SceneRoot;
            Assert.True(Engine.RunUntil(() =>
            {
                if (dialogue.gameObject.activeInHierarchy) EventSystem.Tap(dialogue.TouchBlocker.gameObject);
                return rewardBox.gameObject.activeInHierarchy;
            }, 600));

            // The round's first star won a star box, shown until it is claimed, over the
            // leaderboard: the friend first, then the player.
            Assert.True(rewardBox.StarboxImage.gameObject.activeSelf);
            Assert.Equal(new[] { "9000", scene.Highscore.ToString() }, highscore.SceneRoot.LeaderboardContainer
                .GetComponentsInChildren<LeaderboardCardView>().Select(card => card.HighScore.text));
            Assert.False(highscore.IsTallyComplete);
            // The claim button takes taps once the popup has faded in.
            Assert.True(Engine.RunUntil(() => EventSystem.Tap(rewardBox.ClaimButton.gameObject) && highscore.IsTallyComplete, 100));
            Assert.True(Engine.RunUntil(() => !rewardBox.gameObject.activeInHierarchy, 60));

            Assert.True(EventSystem.Tap(highscore.SceneRoot.IslandButton.gameObject));
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<global::Alsanor.Adv5.Island.IslandController>() != null, 600));
            Assert.Null(loader.GetLoadedController<HiddenObjectController>());
        }

        [Fact]
        public void ANewVolumeOpenedInTheVolumeBrowserShowsItsCliffhanger()
        {
            // Volume 1 ends with chapter 100, whose adventure the player has finished; volume 2's
            // first scene (chapter 101) is out but not unlocked yet. The blank browser has five
            // volume views, so five volumes have a scene.
            var scenes = string.Join(", ", new[] { "001-01", "100-06", "101-01", "201-01", "301-01", "401-01" }
                .Select(id => "{\"id\": \"" + id + "\", \"unlock\": {\"flowers\": 100000}}"));
            var chapters = string.Join(", ", Enumerable.Range(1, 101).Select(n => "{\"id\": " + n + ", \"release\": 1420070400}"));
            var volumes = string.Join(", ", Enumerable.Range(1, 5).Select(v => "{\"id\": " + v + ", \"color\": \"#336699\", \"range\": \"" + (v * 100 - 99) + "-" + v * 100 + "\"}"));
            StartGame("{\"scenes\": [{\"scenes\": [" + scenes + "]}], \"chapters\": [{\"chapters\": [" + chapters + "]}], " +
                "\"volumes\": [{\"volumes\": [" + volumes + "]}]}");
            Get<IGameStateService>().Save(() => Get<SceneStateService>().FinishAdventureScene("100-06"));
            WriteBundleFile("cliffhangers", "cliffhanger-introvol2-stream.mp4", "video");
            var energy = Get<EnergyStateService>().EnergyState.CurrentEnergy;

            // The start's UI camera and blur, which the energy reward shows with.
            injectionService.Inject(new global::Alsanor.Adv5.Start.InitUICameraCommand(new GameObject("UICamera").AddComponent<Camera>())).Execute();
            Run(injectionService.Inject(new global::Alsanor.Adv5.Start.InitBlurControllerCommand()).Execute());
            var loader = LoadLoadingScreenAndHud();
            injectionService.Inject(new global::Alsanor.Adv5.Island.OpenSceneBrowserFromIslandCommand(null)).Execute();
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<SceneBrowserController>() != null &&
                loader.GetLoadedController<SceneBrowserController>().SceneRoot.gameObject.activeSelf, 100));
            Assert.True(EventSystem.Tap(loader.GetLoadedController<SceneBrowserController>().SceneRoot.VolumeBrowserButtonView.Button.gameObject));
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<VolumeBrowserController>() != null &&
                loader.GetLoadedController<VolumeBrowserController>().SceneRoot.RootCanvasGroup.interactable, 100));
            Assert.True(EventSystem.Tap(loader.GetLoadedController<VolumeBrowserController>().GetVolumeView(2).OpenButton.gameObject));

            // The new volume's energy reward, then its cliffhanger, the volume's intro movie.
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<global::Alsanor.Adv5.Cliffhanger.CliffhangerController>() != null, 300));
            Assert.True(Get<EnergyStateService>().EnergyState.CurrentEnergy > energy);
            UnityEngine.Video.VideoPlayer movie = null;
            Assert.True(Engine.RunUntil(() => (movie = Enumerable.Range(0, UnityEngine.SceneManagement.SceneManager.sceneCount)
                .SelectMany(i => UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).GetRootGameObjects())
                .Select(root => root.GetComponent<UnityEngine.Video.VideoPlayer>())
                .FirstOrDefault(player => player != null && player.url.EndsWith("cliffhangers/cliffhanger-introvol2-stream.mp4"))) != null, 300));
            var played = false;
            movie.started += source => played = true;
            Assert.True(Engine.RunUntil(() => played, 300));

            // After it, the browser's books fold away and the scene browser shows the new volume's chapter.
            var browser = loader.GetLoadedController<SceneBrowserController>();
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<VolumeBrowserController>()?.SceneRoot.gameObject.activeSelf != true && browser.ChapterNumber == 101, 900));
        }

        /// <summary>
        /// The game with the boot's loading screen and the HUD, the browser opened from the island
        /// and scene 001-01 started from its card, waiting for the tap to start.
        /// </summary>
        private SceneLoader OpenSceneFromItsCard(string serverConfig = "{}")
        {
            StartGame(serverConfig);
            var loader = TapSceneCard();
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<HiddenObjectController>() != null &&
                loader.GetLoadedController<HiddenObjectController>().IsInitialized, 300));
            Assert.True(EventSystem.Tap(Get<HiddenObjectTapToStartController>().SceneRoot.StartButton.gameObject));
            Assert.True(Engine.RunUntil(() => Get<SceneScoring>().IsActive, 100));
            // The end-of-round screens load behind the round while it is played.
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<SceneHighscoreController>() != null, 100));
            return loader;
        }

        /// <summary>
        /// The loading screen and the HUD loaded, the scene browser opened over them from the
        /// island, and the card of chapter 1's first scene tapped.
        /// </summary>
        private SceneLoader TapSceneCard()
        {
            var loader = LoadLoadingScreenAndHud();
            injectionService.Inject(new global::Alsanor.Adv5.Island.OpenSceneBrowserFromIslandCommand(null)).Execute();
            // The popup is listed as soon as its scene loads, and shown once its Init has set it up.
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<SceneBrowserController>() != null &&
                loader.GetLoadedController<SceneBrowserController>().SceneRoot.gameObject.activeSelf, 100));
            var browser = loader.GetLoadedController<SceneBrowserController>();
            Assert.Equal(1, browser.ChapterNumber);
            var card = browser.SceneRoot.Cards.GetComponentsInChildren<SceneCard>(true).First(c => c.gameObject.activeSelf);
            Assert.True(EventSystem.Tap(card.Button.gameObject));
            return loader;
        }
    }
}
