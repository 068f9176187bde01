using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.DailyLoginBonus;
using Alsanor.Adv5.FullscreenReward;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Settings;
using Alsanor.Adv5.Start;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The store, the daily login bonus, the holiday sale and the settings through the game's own
    /// popups and commands. The bundled config gives the store products (coins_small: 250 coins for
    /// 10 diamonds; diamonds_small: 20 diamonds for money) and the daily rewards (100 coins, then
    /// 200 coins, ...); the stand-in store refuses every payment.
    /// </summary>
    public partial class EconomyTests : TestGame
    {
        private static readonly DateTime Start = new DateTime(2026, 3, 1, 9, 0, 0, DateTimeKind.Utc);

        private IScheduler scheduler;

        [Fact]
        public void ChangingTheLanguageInTheSettingsChangesATextAfterTheReload()
        {
            StartGame();
            Run(injectionService.Inject(new InitBundledLocalesCommand()).Execute());
            Assert.Equal("Music", Get<LocalisationService>().GetText("popup.settings.music"));

            // The running game shows its loading screen behind everything; the reload uses it.
            Run(Get<SceneLoader>().Load<LoadingController>(typeof(LoadingRoot)));
            injectionService.Inject(new UpdateLanguageAndReloadCommand(AlsanorSystemLanguage.German)).Execute();
            Engine.RunFrames(10);

            // The app starts again and loads the texts of the chosen language.
            StartGame(false);
            Run(injectionService.Inject(new InitBundledLocalesCommand()).Execute());
            Assert.Equal(AlsanorSystemLanguage.German, Get<LocalisationService>().CurrentLanguage);
            Assert.Equal("Musik", Get<LocalisationService>().GetText("popup.settings.music"));
        }

        [Fact]
        public void TheSettingsButtonOpensTheSettingsWhoseSoundSliderChangesAndSavesTheVolume()
        {
            var ui = StartOnTheIsland();
            Assert.True(EventSystem.Tap(ui.SceneRoot.SettingsButton.Button.gameObject));
            var settings = AwaitPopup<SettingsController>();

            // Pressed in its middle, dragged a quarter of its width to the left, then released: the settings state has
            // the value, saved.
            var slider = settings.SceneRoot.BasicPanel.SFXSlider;
            var at = EventSystem.ScreenPoint(slider.gameObject);
            var press = EventSystem.Press(slider.gameObject, at);
            EventSystem.Move(press, at + new Vector2(-((RectTransform) slider.transform).rect.width / 4f, 0f));
            Assert.Equal(0.25f, Get<SettingsStateService>().SfxVolume);
            EventSystem.Release(press);

            StartGame(false);
            Assert.Equal(0.25f, Get<SettingsStateService>().SfxVolume);
        }

        [Fact]
        public void TheSettingsBadgeCountsTheSupportsUnreadRepliesUntilTheHelpScreenReadsThem()
        {
            // Two replies of the support wait for the device (the Helpshift stand-in's file).
            var replies = System.IO.Path.Combine(Application.persistentDataPath, "helpshift", "unread-replies.json");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(replies));
            System.IO.File.WriteAllText(replies, "[\"Hello\", \"Fixed\"]");
            var ui = StartOnTheIsland(beforeTheIsland: () => injectionService.Inject(new InitHelpshiftServiceCommand()).Execute());
            var badge = ui.SceneRoot.SettingsButton.NotificationBadge;
            Assert.Equal("2", badge.Text.text);

            // The settings' help opens the support's screens, where they are read: the next count hides the badge.
            Assert.True(EventSystem.Tap(ui.SceneRoot.SettingsButton.Button.gameObject));
            Assert.True(EventSystem.Tap(AwaitPopup<SettingsController>().SceneRoot.BasicPanel.HelpButton.Button.gameObject));
            Get<IHelpshiftService>().RequestNotificationCountUpdate();
            Engine.RunFrames(30);
            Assert.Equal(Vector3.zero, badge.transform.localScale);
        }

        [Fact]
        public void TheTruckStaysOffTheIslandWhileTheDailyLoginBonusIsOff()
        {
            StartOnTheIsland(beforeTheIsland: () => Get<IGameStateService>().Save(() =>
                Get<DailyLoginBonusStateService>().State.AbState.FeatureState = DailyLoginBonusAbState.Feature.Disabled));
            var truck = Get<IsoItemStateService>().CurrentIsoItems.First(isoItem => isoItem.Id == "truck");
            Assert.False(Get<IsoItemViewControllerService>().GetViewController(truck).View.gameObject.activeSelf);
        }

        [Fact]
        public void TheTruckOpensTheDailyLoginBonusWhoseDayRewardIsClaimedOnce()
        {
            StartOnTheIsland();
            var currency = Get<CurrencyStateService>();
            var coins = currency.GetUsersAmountOfType(CurrencyType.Coins);
            var dailyBonus = Get<DailyLoginBonusStateService>();
            Assert.True(dailyBonus.IsTruckAvailable());

            // The popup's scene holds a page of cards (copies of its final card); the full-screen
            // reward's holds the normal and the special gift box.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
            {
                foreach (var reward in scene.GetRootGameObjects().Select(go => go.GetComponent<FullscreenRewardRoot>()).Where(r => r != null))
                {
                    reward.GiftBoxAssets = new[] { new Sprite { name = "GiftBox" }, new Sprite { name = "GiftBoxSpecial" } };
                }
                foreach (var cards in scene.GetRootGameObjects().Select(go => go.GetComponentInChildren<DailyLoginBonusCardsView>(true)).Where(v => v != null))
                {
                    cards.Cards = Enumerable.Range(0, DailyLoginBonusState.DaysPerPage)
                        .Select(i => UnityEngine.Object.Instantiate(cards.FinalCard, cards.transform)).ToList();
                }
            };
            var truck = Get<IsoItemStateService>().CurrentIsoItems.First(isoItem => isoItem.Config != null && isoItem.Config.Id == "truck");
            injectionService.Inject(new SelectStaticIsoItemCommand(truck)).Execute();
            var popup = AwaitPopup<DailyLoginBonusController>();

            // Only today's card offers its claim.
            var claimable = popup.SceneRoot.CardsView.Cards.Where(card => card.ClaimButtonContainer.activeSelf).ToList();
            Assert.Single(claimable);
            Assert.True(EventSystem.Tap(claimable[0].ClaimButton.gameObject));
            var shown = AwaitPopup<FullscreenRewardController>();
            Assert.True(EventSystem.Tap(shown.SceneRoot.FullscreenRewardButton.gameObject));
            // The end of its hide animation (the stand-in animator plays no clips or their events).
            shown.SceneRoot.AnimationEventDispatcher.Action();
            Assert.True(Engine.RunUntil(() => Get<PopupLoader>().GetTopControllerType() == typeof(DailyLoginBonusController), 300));

            Assert.Equal(coins + 100, currency.GetUsersAmountOfType(CurrencyType.Coins));
            Assert.Equal(1, dailyBonus.State.DayIndex);
            Assert.False(dailyBonus.IsTruckAvailable());

            // Claimed again the same day: nothing more.
            injectionService.Inject(new ClaimDailyLoginRewardCommand(null)).Execute();
            Engine.RunFrames(60);
            Assert.Equal(coins + 100, currency.GetUsersAmountOfType(CurrencyType.Coins));
            Assert.Equal(1, dailyBonus.State.DayIndex);
        }

        [Fact]
        public void TheStorageTutorialStoresTheItemItPointsAtAndEndsWithItsOwnItemPlaced()
        {
            // The storage from chapter 1 (the operator's constants) and a new player's island with
            // the garden chairs (size 1, not bought again), whose sprite the storage's fly-in shows:
            // the arrival starts the storage tutorial, each of whose steps waits for a tap on the
            // touch overlay, and at the store button the chairs go into the storage.
            var config = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "config", "constants.json")));
            config["storage"]["unlock"] = 1;
            var state = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "config", "default_game_state.json")));
            state["user"]["iso_items"].AsArray().Add(System.Text.Json.Nodes.JsonNode.Parse("{\"id\": \"457\", \"pos\": {\"x\": 46, \"y\": 51}}"));
            StartOnTheIsland("{\"constants\": " + config.ToJsonString() + ", \"default_game_state\": " + state.ToJsonString() + "}", () =>
            {
                var sprite = Path.Combine(Get<AssetBundleService>().BundleFolder, "iso_items", "iso-decoration", "457.png");
                Directory.CreateDirectory(Path.GetDirectoryName(sprite));
                File.WriteAllBytes(sprite, new Texture2D(4, 4).EncodeToPNG());
                // The UI camera as the player's start scene makes it: the screen's height, a unit a pixel.
                Get<UICameraService>().UICamera.orthographicSize = Screen.height / 2f;
            });
            var storage = Get<StorageStateService>();
            Assert.True(Engine.RunUntil(() =>
            {
                var overlay = PathologicalGames.PoolManager.Pools["TouchOverlay"].transform;
                for (var i = 0; i < overlay.childCount; i++)
                    if (overlay.GetChild(i).gameObject.activeSelf) EventSystem.Tap(overlay.GetChild(i).gameObject);
                return storage.GetStoredIsoItemAmount("457") == 1;
            }, 3000));
            Assert.True(Get<TutorialStateService>().HasSeenStorageTutorial());
            Assert.DoesNotContain(Get<IsoItemStateService>().PlayerIsoItems, item => item.Id == "457");

            // The tutorial's own item, in the storage's inbox, is dragged out of its slot (sideways
            // off the list, then on as the item's drag through the island camera) onto a free tile
            // up and left of the origin, where the blank island's camera stays; confirmed there, the
            // tutorial ends at the storage's close button.
            var loader = Get<SceneLoader>();
            var storageUi = loader.GetLoadedController<StorageController>();
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<global::Alsanor.Adv5.Tutorial.SpeechBubbleController>().SceneRoot.Text.text == "storage.tutorial4", 300));
            var slot = storageUi.FirstOrDefaultCellContainer.GetCellViewController().View.PointerListener.gameObject;
            var start = EventSystem.ScreenPoint(slot);
            var finger = EventSystem.Press(slot, start);
            for (var step = 1; step <= 10; step++)
            {
                EventSystem.Move(finger, start + new Vector2(-80, 50) * step);
                Engine.RunFrames(1);
            }
            EventSystem.Release(finger);
            Assert.True(EventSystem.Tap(loader.GetLoadedController<IslandContextMenuController>().SceneRoot.PlacementView.ConfirmButton.gameObject));
            Assert.True(Engine.RunUntil(() => storageUi.SceneRoot.CloseButton.gameObject.activeInHierarchy, 300));
            Assert.True(EventSystem.Tap(storageUi.SceneRoot.CloseButton.gameObject));
            Assert.True(Engine.RunUntil(() => !storageUi.SceneRoot.gameObject.activeSelf, 300));
            Assert.Equal(0, storage.GetStoredIsoItemAmount("485", StorageStateService.BucketType.Inbox));
            Assert.Contains(Get<IsoItemStateService>().PlayerIsoItems, item => item.Id == "485");
        }

        [Fact]
        public void TheFunnelsSecondSceneWithBothCluesLeadsToThePlayButtonOnArrival()
        {
            // A player whose latest scene is the funnel's second, with both its clues: the arrival
            // points at the island's play button, and its tap opens the scenes.
            var state = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "config", "default_game_state.json")));
            state["user"]["scenes"]["001-02"] = System.Text.Json.Nodes.JsonNode.Parse("{\"id\": \"001-02\", \"clues\": 2}");
            StartOnTheIsland("{\"default_game_state\": " + state.ToJsonString() + "}");
            var loader = Get<SceneLoader>();
            Assert.True(Engine.RunUntil(() => loader.GetLoadedController<global::Alsanor.Adv5.Tutorial.SpeechBubbleController>() is var bubble
                && bubble != null && bubble.SceneRoot.Text.text == global::Alsanor.Adv5.Tutorial.FunnelPlayThirdSceneCommand.TextKey, 300));
            var popups = Get<PopupLoader>();
            Assert.NotEqual(typeof(global::Alsanor.Adv5.SceneBrowser.SceneBrowserController), popups.GetTopControllerType());

            var overlay = PathologicalGames.PoolManager.Pools["TouchOverlay"].transform;
            Assert.True(Engine.RunUntil(() => overlay.childCount > 0 && overlay.GetChild(0).gameObject.activeSelf, 300));
            Assert.True(EventSystem.Tap(overlay.GetChild(0).gameObject));
            Assert.True(Engine.RunUntil(() => popups.GetTopControllerType() == typeof(global::Alsanor.Adv5.SceneBrowser.SceneBrowserController), 600));
        }

        /// <summary>
        /// A started game (with the UI camera, the icons and the balancing migrations as the start
        /// has them, the operator's config given) whose island is open with its UI shown; what a
        /// test readies before the island opens runs after the state has loaded.
        /// </summary>
        private IslandUIController StartOnTheIsland(string serverConfig = "{}", Action beforeTheIsland = null)
        {
            SignIn();
            scheduler = Get<IScheduler>();
            scheduler.Init(Start);
            injectionService.Inject(new InitUICameraCommand(new GameObject("UICamera").AddComponent<Camera>())).Execute();
            injectionService.Inject(new InitSpriteLibraryCommand(new GameObject("IconsSpriteLibrary").AddComponent<SpriteLibrary>())).Execute();
            LoadConfig(serverConfig);
            Get<ChallengesMigrationConfigService>().Init(new List<ChallengesMigrationConfig> { new ChallengesMigrationConfig() });
            Get<VolumesMigrationConfigService>().Init(new List<VolumesMigrationConfig> { new VolumesMigrationConfig() });
            Get<LandmarkMigrationConfigService>().Init(new List<LandmarkMigrationConfig> { new LandmarkMigrationConfig() });
            LoadState();
            beforeTheIsland?.Invoke();

            LoadIsland();
            var ui = Get<SceneLoader>().GetLoadedController<IslandUIController>();
            ui.ShowUi();
            Engine.RunFrames(30);
            return ui;
        }

        /// <summary>
        /// A start of the program: the binder, the clock, the sign-in, the bundled config, the state.
        /// </summary>
        private void StartGame(bool signIn = true)
        {
            if (!signIn)
            {
                Engine.Reset();
                SetupBinding();
            }
            else
            {
                SignIn();
            }

            scheduler = Get<IScheduler>();
            scheduler.Init(Start);
            LoadConfig();
            LoadState();
        }
    }
}
