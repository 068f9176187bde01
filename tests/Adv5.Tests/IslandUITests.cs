/*
 * Tests that exercise the island's shop, star box, region unlock, upgrade and sell popups, the
 * island switch and its feature triggers against the bundled config and a loaded game state. Every
 * test begins with StartGame, which signs in, sets a fixed clock, loads config and migration
 * configs and then the state. Most tests then call OpenIsland to load the island's scenes, lay the
 * grid and create item views. Helpers load a popup through the PopupLoader, capture its controller
 * from the init callback, and return it, so the test can call the controller's methods and check
 * the currencies, materials and items afterwards. Items placed with Place before OpenIsland get
 * their views when the island is opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The island's popups through the game's own scenes and commands. The bundled config gives
    /// the shop's items: decorations "1" (50 coins, no stars), "485" (120 coins, 2 stars) and the
    /// funnel's garden chairs "457", building "100" (300 coins, 1 star); a new player has no stars.
    /// </summary>
    public partial class IslandUITests : TestGame
    {
        /// <summary>
        /// A fixed start time handed to the scheduler, so anything that depends on the clock
        /// behaves the same on every run.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 3, 1, 9, 0, 0, DateTimeKind.Utc);

        [Fact]
        public void TheShopOpensListsTheConfigsItemsAndHandsABoughtItemToPlacement()
        {
            StartGame();
            OpenIsland();
            var shop = OpenShop(null);

            Assert.Equal(typeof(ShopPopupController), Get<PopupLoader>().GetTopControllerType());
            // Opened with no item, the shop shows the building tab, which holds only building
            // "100".
            Assert.Equal(ShopCategory.Building, shop.CurrentCategory);
            Assert.Equal(new[] { "100" }, shop.Items.Select(item => item.Id));
            shop.SceneRoot.DecorationTab.Button.onClick.Invoke();
            // The decoration tab lists the three decorations in the order shown, so the comparison
            // also checks their order.
            Assert.Equal(new[] { "1", "457", "485" }, shop.Items.Select(item => item.Id));

            // Bought from its card: the shop closes and the item waits to be placed, not paid yet.
            var coins = Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins);
            // The card for "1" is a default card, and its coins button is the buy path.
            var card = (DefaultShopCard) shop.GetCard(Config("1")).View;
            card.CoinsButton.onClick.Invoke();
            Engine.RunFrames(10);
            // An empty PopupLoader shows the shop has closed after the purchase.
            Assert.False(Get<PopupLoader>().HasEntries());
            var interaction = Get<IsoItemInteractionService>();
            Assert.Equal(IsoItemInteractionMode.PlacementMode, interaction.GetMode());
            Assert.Equal("1", interaction.GetSelected().Config.Id);
            // The coins are the same because the purchase only selects the item for placement;
            // payment happens later, when it is placed.
            Assert.Equal(coins, Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins));
        }

        [Fact]
        public void ALockedItemShowsTheStarsItNeedsAndCannotBeBought()
        {
            StartGame();
            OpenIsland();
            // Opening the shop with an item picks that item's category tab and focuses its card.
            var shop = OpenShop(Config("485"));

            // Opened for the item: on its tab, its card focused, locked for want of 2 stars.
            Assert.Equal(ShopCategory.Decoration, shop.CurrentCategory);
            var card = (DefaultShopCardController) shop.GetCard(Config("485"));
            Assert.Same(card.View, shop.GetCurrentFocusedShopCardView());
            // "485" needs 2 stars and a new player has none, so its card is locked.
            Assert.True(card.IsLocked);
            var view = (DefaultShopCard) card.View;
            Assert.True(view.StarsText.gameObject.activeSelf);
            // The expected text is the stars-needed string filled with the stars icon and the
            // amount 2.
            Assert.Equal(Get<LocalisationService>().GetText("popup.shop.stars_needed", "icon_stars",
                TextMeshProConstants.Stars.ToFormattedString(), "amount", 2), view.StarsText.text);
            Assert.False(view.CoinsButton.gameObject.activeSelf);
            // Buy refuses the locked item; the shop stays open and nothing is selected for
            // placement.
            Assert.False(shop.Buy(Config("485")));
            Assert.True(Get<PopupLoader>().HasEntries());
            Assert.False(Get<IsoItemInteractionService>().HasSelection());
            // Decoration "1" needs no stars, so its card is unlocked even for a new player.
            Assert.False(((DefaultShopCardController) shop.GetCard(Config("1"))).IsLocked);
        }

        [Fact]
        public void TheIslandMapSwitchesIslandsAndBackWithTheirItems()
        {
            StartGame();
            Get<FeatureSwitchesConfigService>().Init(new FeatureSwitchesConfig { IsIslandMapEnabled = true });
            var isoItems = Get<IsoItemStateService>();
            var islands = Get<IslandStateService>();
            // The decoration is built straight from its config and added inside Save, so it
            // becomes part of the stored first island before any switch.
            var decoration = IsoItemStateHelper.CreateIsoItemFromConfig(Config("1"), new IntVector(50, 50), Get<IsoItemConfigService>());
            Get<IGameStateService>().Save(() => isoItems.Add(decoration));
            // Switching to the island already current returns false.
            Assert.False(Run(injectionService.Inject(new global::Alsanor.Adv5.IslandMap.SwitchIslandGameStateCommand(IslandId.Island_1)).Execute()));

            // The first visit of the second island: its items are its starting regions.
            Assert.True(Run(injectionService.Inject(new global::Alsanor.Adv5.IslandMap.SwitchIslandGameStateCommand(IslandId.Island_2)).Execute()));
            Assert.Equal(IslandId.Island_2, islands.State.CurrentIsland);
            Assert.DoesNotContain(isoItems.PlayerNonStaticIsoItems, item => item.Id == "1");

            // Back home, the first island's items are there again.
            Assert.False(Run(injectionService.Inject(new global::Alsanor.Adv5.IslandMap.SwitchIslandGameStateCommand(IslandId.Island_1)).Execute()));
            Assert.Equal(IslandId.Island_1, islands.State.CurrentIsland);
            Assert.Single(isoItems.PlayerNonStaticIsoItems, item => item.Id == "1" && item.Origin.Equals(new IntVector(50, 50)));
        }

        [Fact]
        public void AStarBoxOpensFromItsPopupWithDistinctDroppableCardsGrantsThemAndIsUsedUp()
        {
            StartGame();
            // Every card is common with the same frequency, so no card is favoured by the draw.
            var reward = new Func<string, RewardType, string, int, StarBoxCardConfig>((card, type, id, amount) => new StarBoxCardConfig
                { CardId = card, Rarity = Rarity.Common, RawFrequency = 10, Reward = new RewardConfig { Type = type, Id = id, Amount = amount } });
            // No season runs and no photo wants cards: the iso and character cards cannot drop.
            Get<StarBoxConfigService>().Init(new StarBoxConfig { StarStarBoxes = new[]
            {
                reward("a", RewardType.Currency, "coins", 100), reward("b", RewardType.Currency, "coins", 20),
                reward("c", RewardType.Currency, "diamonds", 3), reward("d", RewardType.Iso, "1", 1),
                reward("e", RewardType.Charactercard, null, 1)
            } }, null);
            var boxes = Get<StarBoxStateService>();
            var currency = Get<CurrencyStateService>();
            // Exactly one star box is given, so one opening uses them all up.
            boxes.Add(BoxType.StarBox, 1);
            var coins = currency.GetUsersAmountOfType(CurrencyType.Coins);
            var diamonds = currency.GetUsersAmountOfType(CurrencyType.Diamonds);

            // Opened from the island's button, the popup opens a box at the tap of its button.
            injectionService.Inject(new OpenStarBoxPopupCommand(null, false)).Execute();
            Engine.RunFrames(10);
            Assert.Equal(typeof(StarboxPopupController), Get<PopupLoader>().GetTopControllerType());
            var popup = Get<StarboxPopupController>();
            // The amount text reads the one box added above.
            Assert.Equal("1", popup.SceneRoot.StarBoxAmountText.text);
            popup.SceneRoot.OpenStarboxButton.onClick.Invoke();
            // Two frames are enough for the opened cards to be granted and listed.
            Engine.RunFrames(2);

            // Cards "a", "b" and "c" drop; the test's comment explains why "d" and "e" cannot. The
            // ids are sorted because the order in which they are drawn is not fixed.
            Assert.Equal(new[] { "a", "b", "c" }, popup.Cards.Select(card => card.CardId).OrderBy(id => id));
            Assert.Equal(0, boxes.GetAmount(BoxType.StarBox));
            // Coins grow by 120, from card "a" giving 100 plus card "b" giving 20; diamonds grow
            // by 3 from card "c".
            Assert.Equal(coins + 120, currency.GetUsersAmountOfType(CurrencyType.Coins));
            Assert.Equal(diamonds + 3, currency.GetUsersAmountOfType(CurrencyType.Diamonds));
            // With no box left, the open button is turned off.
            Assert.False(popup.SceneRoot.OpenStarboxButton.interactable);

            // Without a box nothing opens.
            Assert.Empty(Run(injectionService.Inject(new ConsumeStarBoxCommand(BoxType.StarBox)).Execute()));
            Assert.Equal(coins + 120, currency.GetUsersAmountOfType(CurrencyType.Coins));
        }

        [Fact]
        public void ARegionUnlocksOnlyWithItsCompassesAndTakesThem()
        {
            StartGame();
            OpenIsland();
            Get<RegionConfigService>().Init(Newtonsoft.Json.JsonConvert.DeserializeObject<List<RegionConfig>>(
                "[{\"x\": 60, \"y\": 60, \"cost\": {\"compasses\": 4}, \"required_stars\": 0}]"));
            var region = Get<StaticIsoItemFactory>().CreateUnlockedCloud();
            // The cloud is moved to the configured region's origin so the popup finds its config.
            region.Origin = new IntVector(60, 60);
            var isoItems = Get<IsoItemStateService>();
            Get<IGameStateService>().Save(() => isoItems.Add(region));
            var currency = Get<CurrencyStateService>();
            Get<IGameStateService>().Save(() =>
            {
                // All compasses are removed first and exactly 3 added, so the player holds 3
                // whatever the start gave.
                currency.RemoveCurrency(new CostConfig { CurrencyType = CurrencyType.Compasses, Amount = currency.GetUsersAmountOfType(CurrencyType.Compasses) });
                currency.AddCurrency(new CostConfig { CurrencyType = CurrencyType.Compasses, Amount = 3 });
            });

            RegionUnlockPopupController popup = null;
            Assert.True(Run(Get<PopupLoader>().Load<RegionUnlockPopupRoot, RegionUnlockPopupController>(true, controller =>
            {
                popup = controller;
                return controller.Init(region);
            })));

            // One compass short: no unlock, the instant unlock offers the missing one in diamonds.
            Assert.False(popup.SceneRoot.UnlockButton.gameObject.activeSelf);
            Assert.True(popup.SceneRoot.InstantUnlockButton.gameObject.activeSelf);
            // Unlock refuses and takes nothing; the region stays on the island.
            Assert.False(popup.Unlock());
            Assert.Equal(3, currency.GetUsersAmountOfType(CurrencyType.Compasses));
            Assert.Contains(region, isoItems.PlayerNonStaticIsoItems);

            Get<IGameStateService>().Save(() => currency.AddCurrency(new CostConfig { CurrencyType = CurrencyType.Compasses, Amount = 1 }));
            // With 4 compasses, the unlock takes all 4 (leaving 0), removes the cloud item and
            // closes the popup.
            Assert.True(popup.Unlock());
            Engine.RunFrames(10);
            Assert.Equal(0, currency.GetUsersAmountOfType(CurrencyType.Compasses));
            Assert.DoesNotContain(region, isoItems.PlayerNonStaticIsoItems);
            Assert.False(Get<PopupLoader>().HasEntries());
        }

        [Fact]
        public void TheIslandRunsItsFirstFeatureTriggerThatCanTriggerUnlessSkipped()
        {
            StartGame();
            // The HUD scene is loaded before any trigger runs.
            Run(Get<SceneLoader>().Load<global::Alsanor.Adv5.Hud.HudController>(typeof(global::Alsanor.Adv5.Hud.HudRoot)));
            var triggers = Get<FeatureTriggerController>();
            var tutorial = Get<TutorialStateService>();
            tutorial.ContinueWithSeasonalTutorial = true;

            // Skipped on the way to the island: nothing runs on its arrival.
            triggers.SkipTriggers();
            triggers.Trigger(global::Alsanor.Adv5.Shared.TriggerOrigin.IslandLoaded);
            Assert.True(tutorial.ContinueWithSeasonalTutorial);

            // The waiting seasonal tutorial comes first and runs alone: no popup opens after it.
            triggers.Trigger(global::Alsanor.Adv5.Shared.TriggerOrigin.IslandLoaded);
            Engine.RunFrames(10);
            Assert.False(tutorial.ContinueWithSeasonalTutorial);
            Assert.False(Get<PopupLoader>().HasEntries());

            // Done once, it can no longer trigger, and neither can the popups behind it for this
            // player: the next arrival runs nothing.
            triggers.Trigger(global::Alsanor.Adv5.Shared.TriggerOrigin.IslandLoaded);
            Engine.RunFrames(10);
            Assert.False(tutorial.ContinueWithSeasonalTutorial);
            Assert.False(Get<PopupLoader>().HasEntries());
        }

        [Fact]
        public void AnUpgradeFromItsPopupStartsOnlyWithEveryMaterialAndTakesThemAndItsCost()
        {
            StartGame();
            // Building "100"'s first level is made to need 2 wood. This happens before the
            // building is placed and the popup opened.
            Config("100").LevelConfigs[0].RequiredMaterials = new List<RequiredMaterialConfig> { new RequiredMaterialConfig { Id = "wood", Amount = 2 } };
            var building = Place("100", new IntVector(40, 40));
            OpenIsland();
            var currency = Get<CurrencyStateService>();
            var materials = Get<MaterialStateService>();
            Get<IGameStateService>().Save(() =>
            {
                currency.AddCurrency(new CostConfig { CurrencyType = CurrencyType.Coins, Amount = 1000 });
                // Coins are topped up by 1000 so the 300-coin cost can be met, while wood stays
                // one short.
                materials.Add(new RequiredMaterialConfig { Id = "wood", Amount = 1 });
            });
            var coins = currency.GetUsersAmountOfType(CurrencyType.Coins);

            UpgradeBuildingPopupController popup = null;
            Assert.True(Run(Get<PopupLoader>().Load<UpgradeBuildingPopupRoot, UpgradeBuildingPopupController>(true, controller =>
            {
                popup = controller;
                return controller.Init(building);
            })));

            // One wood of two: the card shows it, the start button is off and nothing is taken.
            Assert.Equal("1/2", popup.SceneRoot.MaterialsContainer.GetComponentInChildren<MaterialRequirementCard>().AmountText.text);
            Assert.False(popup.SceneRoot.StartConstructionButton.interactable);
            // StartConstruction refuses while any material is short, and takes neither wood nor
            // coins.
            Assert.False(popup.StartConstruction());
            Assert.Equal(1, materials.GetAmount("wood"));
            Assert.False(building.IsUpgradeInProgress);

            Get<IGameStateService>().Save(() => materials.Add(new RequiredMaterialConfig { Id = "wood", Amount = 1 }));
            // With 2 wood the upgrade starts, takes both wood and the building's 300 coins, and
            // closes the popup.
            Assert.True(popup.StartConstruction());
            Engine.RunFrames(10);
            Assert.Equal(0, materials.GetAmount("wood"));
            Assert.Equal(coins - 300, currency.GetUsersAmountOfType(CurrencyType.Coins));
            Assert.True(building.IsUpgradeInProgress);
            Assert.False(Get<PopupLoader>().HasEntries());
        }

        [Fact]
        public void AnItemSellsForHalfItsCostOnlyWhenItsConfigLetsItBeSold()
        {
            StartGame();
            var decoration = Place("1", new IntVector(50, 50));
            var building = Place("100", new IntVector(40, 40));
            OpenIsland();
            var currency = Get<CurrencyStateService>();
            var coins = currency.GetUsersAmountOfType(CurrencyType.Coins);
            var isoItems = Get<IsoItemStateService>();

            // The building's config says it can't be sold.
            var popup = OpenSellPopup(building);
            // The building's config does not allow selling, so Sell refuses and the building
            // stays.
            Assert.False(popup.Sell());
            Assert.Contains(building, isoItems.PlayerNonStaticIsoItems);
            // Cancel closes the first sell popup so the second one can open on its own.
            popup.SceneRoot.CancelButton.onClick.Invoke();
            Engine.RunFrames(10);

            Assert.True(OpenSellPopup(decoration).Sell());
            Engine.RunFrames(10);
            // Decoration "1" costs 50 coins, and selling it pays half, 25.
            Assert.Equal(coins + 25, currency.GetUsersAmountOfType(CurrencyType.Coins));
            Assert.DoesNotContain(decoration, isoItems.PlayerNonStaticIsoItems);
            // Selling also frees the grid cell at the item's origin and removes its view.
            Assert.Null(Get<GridMap>().IsoItemAt(new IntVector(50, 50)));
            Assert.Null(Get<IsoItemViewControllerService>().GetViewController(decoration));
        }

        [Fact]
        public void TappingTheCargoShipBeforeStorageUnlocksFloatsItsTooltip()
        {
            StartGame();
            LoadIsland();
            var tooltips = Get<SceneLoader>().GetLoadedController<IslandTooltipsController>();
            var ship = Get<IsoItemStateService>().CurrentIsoItems.First(item => item.Id == "storage");
            Assert.Empty(tooltips.SceneRoot.TooltipsContainer.GetComponentsInChildren<FloatingTooltipView>());

            // A tap on the ship's tiles, through the island's touch receiver.
            var isometry = Get<SceneLoader>().GetLoadedController<IslandIsometryController>().SceneRoot;
            // The touch receiver is moved to the screen position of the ship's origin tile, so the
            // tap lands on the ship.
            isometry.TouchInteractionReceiver.transform.position = Grid.GridToScreenPosition(ship.Origin, isometry.IsoCamera);
            Assert.True(EventSystem.Tap(isometry.TouchInteractionReceiver.gameObject));
            // Single fails unless the tap floated exactly one tooltip.
            var view = tooltips.SceneRoot.TooltipsContainer.GetComponentsInChildren<FloatingTooltipView>().Single();
            // The tooltip text names the chapter that unlocks storage, read from the constants
            // config.
            Assert.Equal(Get<LocalisationService>().GetText("tooltip.storage.unlock_info", "chapter_number",
                Get<ConstantsConfigService>().StorageConstantsConfig.UnlockChapter), view.FloatingTooltipTextView.Text.text);
        }

        /// <summary>
        /// Loads the sell popup for one item and returns its controller, captured in the init
        /// callback; the load must succeed.
        /// </summary>
        private SellIsoItemPopupController OpenSellPopup(IsoItemState isoItem)
        {
            SellIsoItemPopupController popup = null;
            Assert.True(Run(Get<PopupLoader>().Load<SellIsoItemPopupRoot, SellIsoItemPopupController>(true, controller =>
            {
                popup = controller;
                return controller.Init(isoItem);
            })));
            return popup;
        }

        /// <summary>
        /// Creates an item state from its config at the given origin and stores it inside Save. It
        /// creates no view; views appear when OpenIsland later creates them for the stored items.
        /// </summary>
        private IsoItemState Place(string id, IntVector origin)
        {
            var isoItem = IsoItemStateHelper.CreateIsoItemFromConfig(Config(id), origin, Get<IsoItemConfigService>());
            Get<IGameStateService>().Save(() => Get<IsoItemStateService>().Add(isoItem));
            return isoItem;
        }

        /// <summary>
        /// Loads the shop and returns its controller. A null item opens it on its default tab, and
        /// an item opens it on that item's tab with its card focused.
        /// </summary>
        private ShopPopupController OpenShop(IsoItemConfig item)
        {
            ShopPopupController shop = null;
            Assert.True(Run(Get<PopupLoader>().Load<ShopPopupRoot, ShopPopupController>(true, controller =>
            {
                shop = controller;
                return controller.Init(null, item);
            })));
            return shop;
        }

        /// <summary>
        /// Looks an item config up by id in the config service that StartGame loaded.
        /// </summary>
        private IsoItemConfig Config(string id)
        {
            return Get<IsoItemConfigService>().GetConfig(id).Value;
        }

        /// <summary>
        /// The island's scenes as the island loads them, its grid laid and its items shown.
        /// </summary>
        private void OpenIsland()
        {
            var loader = Get<SceneLoader>();
            // The construction, isometry and context menu scenes are loaded in turn, and the
            // isometry controller is kept for creating views.
            Run(loader.Load<IslandConstructionController>(typeof(IslandConstructionRoot)));
            var isometry = Run(loader.Load<IslandIsometryController>(typeof(IslandIsometryRoot)));
            Run(loader.Load<IslandContextMenuController>(typeof(IslandContextMenuRoot)));
            // The grid is laid before views are created, so each item's view has its cells to sit
            // on.
            InitGridmap();
            Run(isometry.CreateIsoItemViews());
        }

        /// <summary>
        /// A start of the program: the clock, the sign-in, the bundled config (and the operator's),
        /// then the state loaded, migrated and handed to the state services.
        /// </summary>
        private void StartGame(string serverConfig = "{}")
        {
            // Sign-in comes first, then the clock, then the config that the later steps read.
            SignIn();
            Get<IScheduler>().Init(Start);
            LoadConfig(serverConfig);
            // Each migration config service gets one default entry before LoadState, which runs
            // the migrations on the loaded state.
            Get<ChallengesMigrationConfigService>().Init(new List<ChallengesMigrationConfig> { new ChallengesMigrationConfig() });
            Get<VolumesMigrationConfigService>().Init(new List<VolumesMigrationConfig> { new VolumesMigrationConfig() });
            Get<LandmarkMigrationConfigService>().Init(new List<LandmarkMigrationConfig> { new LandmarkMigrationConfig() });

            LoadState();
        }
    }
}
