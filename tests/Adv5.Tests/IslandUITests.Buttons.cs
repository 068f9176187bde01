/*
 * Tests that drive the island's buttons, tooltips and popups as a player would, by tapping views
 * through the test EventSystem or invoking their click events, then stepping the engine until the
 * expected controller is on top of the PopupLoader. Each test first calls StartGame from the other
 * half of this partial class, optionally with a server config. It then calls OpenIslandUI, which
 * loads the island and shows its UI, and asserts on the state services that Get returns. One test
 * writes a network config and picture to disk and sets an environment variable for the duration of
 * the test. Another changes region and feature-switch configs between the start and the island
 * switch.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.IslandUI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The island's buttons and tooltips, and the popups they open.
    /// </summary>
    public partial class IslandUITests
    {
        [Fact]
        public void TheStarBoxButtonOpensTheStarBoxPopup()
        {
            StartGame();
            var ui = OpenIslandUI();

            // The tap is followed by ten frames so the popup can load before the top controller is
            // read.
            EventSystem.Tap(ui.SceneRoot.StarBoxButton.Button.gameObject);
            Engine.RunFrames(10);

            Assert.Equal(typeof(StarboxPopupController), Get<PopupLoader>().GetTopControllerType());

            // A tap on the star box shows what it can give, in its info popup.
            var popup = Get<SceneLoader>().GetLoadedController<StarboxPopupController>();
            // The popup's views are given thirty frames to settle before its own button is tapped.
            Engine.RunFrames(30);
            Assert.True(EventSystem.Tap(popup.SceneRoot.StarBoxButton.gameObject));
            // The info popup loads over the star box popup, so the wait ends once it is on top;
            // 300 bounds the wait so a missing popup fails the test instead of hanging.
            Assert.True(Engine.RunUntil(() => Get<PopupLoader>().GetTopControllerType() == typeof(global::Alsanor.Adv5.Store.StarBoxInfoPopupController), 300));
            Assert.Equal(Get<global::Alsanor.Adv5.Services.LocalisationService>().GetText("popup.starbox.info.star"), popup.SceneRoot.DescriptionText.text);
        }

        [Fact]
        public void TheEnergyAddButtonOpensTheOutOfEnergyPopup()
        {
            StartGame();
            OpenIslandUI();
            // The HUD holds exactly one energy view; Single fails the test if there are none or
            // several.
            var energy = Get<SceneLoader>().GetLoadedController<global::Alsanor.Adv5.Hud.HudController>().SceneRoot
                .GetComponentsInChildren<global::Alsanor.Adv5.Hud.EnergyHudView>().Single();

            Assert.True(EventSystem.Tap(energy.AddButton.gameObject));
            Assert.True(Engine.RunUntil(() => Get<PopupLoader>().GetTopControllerType() == typeof(global::Alsanor.Adv5.OutOfEnergy.OutOfEnergyController), 300));
        }

        [Fact]
        public void ThePlanesTooltipOpensTheNetworksPopupWithItsConfigFromTheCdn()
        {
            // The network's config and pictures in the CDN, and the plane shown to a player with
            // energy up to 100.
            var cdn = Path.Combine(Folder, "cdnweb");
            // The folder layout under the CDN root is the path the game reads the network's config
            // and pictures from, and configs holds one file per platform.
            var network = Path.Combine(cdn, "cdn-adv5", "external", "alsanor_network");
            Directory.CreateDirectory(Path.Combine(network, "configs"));
            var picture = Path.Combine(network, "icon.png");
            // A tiny blank texture encoded as PNG gives a real picture file, used as the icon,
            // banner and logo alike.
            var texture = new Texture2D(4, 4);
            File.WriteAllBytes(picture, texture.EncodeToPNG());
            // The file URI lets the config point at the local picture.
            var url = new Uri(picture).AbsoluteUri;
            File.WriteAllText(Path.Combine(network, "configs", "Android.json"),
                "{\"icon\": \"" + url + "\", \"banner\": \"" + url + "\", \"logo\": \"" + url + "\", \"url\": \"https://127.0.0.1/game?a=1\", \"loca_button\": \"play\"}");
            // The previous value is kept so the finally block can put it back and no other test
            // sees this host mapping.
            var previousHosts = Environment.GetEnvironmentVariable("ADV5_HOSTS");
            Environment.SetEnvironmentVariable("ADV5_HOSTS", "cdn.example=" + new Uri(cdn).AbsoluteUri);
            try
            {
                // The bundled constants are read from the test output folder and extended, not
                // replaced, so every other constant keeps its bundled value.
                var constants = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "config", "constants.json")));
                constants["alsanor_network"] = System.Text.Json.Nodes.JsonNode.Parse("{\"stars\": 0, \"energy\": 100}");
                // The edited constants go in as the server config's constants, which StartGame
                // loads on top of the bundled config.
                StartGame(new System.Text.Json.Nodes.JsonObject { ["constants"] = constants }.ToJsonString());
                OpenIslandUI();
                var tooltip = Get<SceneLoader>().GetLoadedController<IslandTooltipsController>().GetActiveTooltips<AlsanorNetworkTooltipView>().Single();
                // The tooltip becomes interactable only once its icon has loaded, so this wait
                // stands in for the download.
                Assert.True(Engine.RunUntil(() => tooltip.SubCanvasGroup.interactable, 300), "the icon loaded");

                Assert.True(EventSystem.Tap(tooltip.Button.gameObject));
                Assert.True(Engine.RunUntil(() => Get<PopupLoader>().GetTopControllerType() == typeof(global::Alsanor.Adv5.AlsanorNetwork.AlsanorNetworkPopupController), 300));
                // A non-null banner sprite shows that the popup also loaded its picture from the
                // CDN config.
                Assert.NotNull(Get<SceneLoader>().GetLoadedController<global::Alsanor.Adv5.AlsanorNetwork.AlsanorNetworkPopupController>().SceneRoot.Banner.sprite);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ADV5_HOSTS", previousHosts);
            }
        }

        [Fact]
        public void SwitchingToTheSecondIslandLoadsItsSceneryAndOpensItsFirstRegion()
        {
            StartGame();
            // The two regions are set before the island UI opens; both need one star, and the test
            // expects only the second, at 65,60, to end up as an item.
            Get<RegionConfigService>().Init(Newtonsoft.Json.JsonConvert.DeserializeObject<List<RegionConfig>>(
                "[{\"island\": \"island_2\", \"x\": 60, \"y\": 60, \"required_stars\": 1}, {\"island\": \"island_2\", \"x\": 65, \"y\": 60, \"required_stars\": 1}]"));
            OpenIslandUI();
            // The island map switch is turned on only after the first island has opened.
            Get<FeatureSwitchesConfigService>().Init(new FeatureSwitchesConfig { IsIslandMapEnabled = true });

            // The switch runs as a command driven to its end, and it loads the second island's
            // scenery scene.
            Run(injectionService.Inject(new global::Alsanor.Adv5.IslandMap.SwitchIslandCommand(IslandId.Island_2)).Execute());
            Assert.Equal(IslandId.Island_2, Get<IslandStateService>().State.CurrentIsland);
            Assert.NotNull(Get<SceneLoader>().GetLoadedController<IslandIsometryEnvironmentIslandDefaultController>());
            // The scenery gives the cargo ship its view; of the two regions the first is open.
            var ship = Get<IsoItemStateService>().CurrentIsoItems.Single(isoItem => isoItem.Id == "storage");
            Assert.NotNull(Get<IsoItemViewControllerService>().GetViewController(ship));
            // Of the two regions set above, only the one at 65,60 is left as an item "300", so the
            // region at 60,60 is the one that opened.
            Assert.Equal(new[] { new IntVector(65, 60) },
                Get<IsoItemStateService>().PlayerNonStaticIsoItems.Where(isoItem => isoItem.Id == "300").Select(isoItem => isoItem.Origin));
        }

        [Fact]
        public void ACompleteSeasonsShowButtonPutsItsCentrePieceOnTheIslandOnce()
        {
            // A season whose collection is decoration "1" (its 10 points complete it) and whose
            // centre piece is decoration "485".
            StartGame("{\"seasonals\": [{\"id\": \"spring\", \"start\": 1700000000, \"end\": 1900000000, \"currency_needed\": 10, " +
                      "\"reward\": {\"id\": \"485\"}, \"collection_items\": [{\"iso_id\": \"1\", \"cur\": 10}]}]}");
            OpenIslandUI();
            var seasonal = Get<SeasonalStateService>();
            var storage = Get<StorageStateService>();

            // The collection item's show button opens the shop over the seasonal popup.
            var popup = OpenSeasonalPopup(controller => controller.InitWithNotification(null));
            // The season has one collection item, so its cell is the only SeasonalCellView in the
            // list.
            Assert.True(EventSystem.Tap(popup.SceneRoot.ScrollList.content.GetComponentsInChildren<SeasonalCellView>().Single().Button.gameObject));
            // The shop loads over the seasonal popup asynchronously, so the test waits until it
            // reports itself initialized before closing it.
            Assert.True(Engine.RunUntil(() => Get<SceneLoader>().GetLoadedController<ShopPopupController>() is { IsInitialized: true }, 300));
            Get<SceneLoader>().GetLoadedController<ShopPopupController>().SceneRoot.CloseButton.onClick.Invoke();
            Engine.RunFrames(60);

            // Placing decoration "1" adds its 10 points, which meet the season's 10 needed, so the
            // season becomes complete.
            var item = injectionService.Inject(new EnterPlacementIsoItemCommand(Config("1"), new IntVector(50, 50)));
            item.Execute();
            injectionService.Inject(new PlaceIsoItemCommand(item.IsoItem)).Execute();
            Assert.True(seasonal.CurrentSeason.Value.IsComplete());
            // A complete season has no reward yet; the reward is marked as had only when its
            // centre piece is placed below.
            Assert.False(seasonal.CurrentSeason.Value.HasReward());

            // The season's notification: its show button puts the centre piece down, unpaid.
            var coins = Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins);
            // The popup is opened a second time because the first one was left behind the shop.
            popup = OpenSeasonalPopup(controller => controller.InitWithNotification(null));
            popup.SceneRoot.ShowButton.onClick.Invoke();
            Assert.Equal("485", Get<IsoItemInteractionService>().GetSelected().Id);
            // Confirming placement with no argument puts down the selected "485"; the unchanged
            // coin count below shows it was not charged.
            injectionService.Inject(new ConfirmPlacementModeCommand(null)).Execute();
            Assert.Single(Get<IsoItemStateService>().PlayerNonStaticIsoItems, isoItem => isoItem.Id == "485");
            Assert.Equal(coins, Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins));
            Assert.True(seasonal.CurrentSeason.Value.HasReward());

            // Had once, the reward is not handed out again.
            Get<IGameStateService>().Save(seasonal.TryAddRewardToStorageInboxSeasonal);
            Assert.Equal(0, storage.GetStoredIsoItemAmount("485", StorageStateService.BucketType.InboxSeasonal));
        }

        /// <summary>
        /// Loads the seasonal popup, captures its controller in the callback so the test can use it
        /// after loading, and hands the controller to the given init routine. Thirty frames then
        /// let the popup lay out its cells before the caller taps them.
        /// </summary>
        private SeasonalPopupController OpenSeasonalPopup(Func<SeasonalPopupController, System.Collections.IEnumerator> init)
        {
            SeasonalPopupController popup = null;
            Assert.True(Run(Get<PopupLoader>().Load<SeasonalPopupRoot, SeasonalPopupController>(controller =>
            {
                popup = controller;
                return init(controller);
            })));
            Engine.RunFrames(30);
            return popup;
        }

        [Fact]
        public void TheIslandUIStaysHiddenWhileAHideWithATypeIsNotUndoneByTheSameType()
        {
            StartGame();
            var ui = OpenIslandUI();
            var starBox = ui.SceneRoot.StarBoxButton.gameObject;
            Assert.True(starBox.activeSelf);

            // Hiding with the shop's type records that type as a block on the island UI.
            injectionService.Inject(new HideIslandUICommand(typeof(ShopPopupController))).Execute();
            Engine.RunFrames(30);
            Assert.False(starBox.activeSelf);

            // Shown without the blocking type: still blocked.
            injectionService.Inject(new ShowIslandUICommand()).Execute();
            Engine.RunFrames(30);
            Assert.False(starBox.activeSelf);

            // Only a show with the same type lifts the block, so the star box comes back.
            injectionService.Inject(new ShowIslandUICommand(typeof(ShopPopupController))).Execute();
            Engine.RunFrames(30);
            Assert.True(starBox.activeSelf);
        }

        /// <summary>
        /// The island as the start opens it, with its UI shown.
        /// </summary>
        private IslandUIController OpenIslandUI()
        {
            // LoadIsland loads the island's scenes; the UI controller is fetched afterwards
            // because it exists only once loading is done.
            LoadIsland();
            var ui = Get<SceneLoader>().GetLoadedController<IslandUIController>();
            // ShowUi is followed by thirty frames so the shown views are active before a test
            // reads or taps them.
            ui.ShowUi();
            Engine.RunFrames(30);
            return ui;
        }
    }
}
