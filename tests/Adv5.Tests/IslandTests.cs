using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The island through the game's own scenes and commands: a new player's state laid on the
    /// grid as views, items bought and placed where they fit, stored and placed back, upgraded
    /// for their config's cost and time. The bundled config gives the items: decoration "1" (50
    /// coins, 2 flowers, no construction) and building "100" (300 coins, built in 60 s, upgraded
    /// for 500 coins in 600 s).
    /// </summary>
    public partial class IslandTests : TestGame
    {
        private static readonly DateTime Start = new DateTime(2026, 3, 1, 9, 0, 0, DateTimeKind.Utc);

        private IScheduler scheduler;
        private IslandIsometryController isometry;

        [Fact]
        public void ANewPlayersIslandOpensWithTheItemsOfItsState()
        {
            StartGame();
            var isoItems = Get<IsoItemStateService>();
            var building = IsoItemStateHelper.CreateIsoItemFromConfig(Config("100"), new IntVector(60, 60), Get<IsoItemConfigService>());
            building.Level = 1;
            Get<IGameStateService>().Save(() => isoItems.Add(building));

            // The whole island: its scenery gives the static items their views.
            LoadIsland();

            var views = Get<IsoItemViewControllerService>();
            // The items the config knows: the saved building and the static ones (boat, plane...).
            var known = isoItems.CurrentIsoItems.Where(isoItem => isoItem.Config != null).ToList();
            Assert.True(known.Count > 1, "the state has the static items too");
            foreach (var isoItem in known)
            {
                var viewController = views.GetViewController(isoItem);
                Assert.True(viewController != null, isoItem.Id + " has a view");
                // The mailbox stands a little off its tile's corner.
                var offset = isoItem.Id == "mailbox" ? MailboxConstants.IsometryItemOffset : Vector3.zero;
                Assert.Equal(Grid.GridToWorldPosition(isoItem.Origin) + offset, viewController.View.transform.position);
            }
            var gridMap = Get<GridMap>();
            Assert.Same(building, gridMap.IsoItemAt(new IntVector(61, 61)));
            Assert.False(gridMap.CanPlace(new IntVector(61, 60), 1, null));
            Assert.True(gridMap.CanPlace(new IntVector(62, 60), 1, null));
        }

        [Fact]
        public void AnItemBoughtIsPlacedOnAFreeCellAndRefusedOnATakenOne()
        {
            StartGame();
            OpenIsland();
            var currency = Get<CurrencyStateService>();
            var coins = currency.GetUsersAmountOfType(CurrencyType.Coins);
            var flowers = Get<FlowerStateService>().GetCurrentFlowers();
            var interaction = Get<IsoItemInteractionService>();

            // Bought: placed where it was put, paid, finished and saved with its flowers.
            var first = EnterPlacement("1", new IntVector(50, 50));
            Assert.Equal(IsoItemInteractionMode.PlacementMode, interaction.GetMode());
            Assert.Equal(coins, currency.GetUsersAmountOfType(CurrencyType.Coins));
            injectionService.Inject(new PlaceIsoItemCommand(first)).Execute();
            Assert.False(interaction.HasSelection());
            Assert.Equal(coins - 50, currency.GetUsersAmountOfType(CurrencyType.Coins));
            Assert.Equal(new IntVector(50, 50), first.Origin);
            Assert.Equal(1, first.Level);
            Assert.Equal(flowers + 2, Get<FlowerStateService>().GetCurrentFlowers());
            Assert.Contains(first, Get<IsoItemStateService>().PlayerNonStaticIsoItems);
            Assert.Same(first, Get<GridMap>().IsoItemAt(new IntVector(50, 50)));

            // A second one wished on the taken cell starts on the nearest free one, and is
            // refused where the first stands.
            var second = EnterPlacement("1", new IntVector(50, 50));
            Assert.NotEqual(first.Origin, second.TempPosition);
            Assert.True(Get<GridMap>().CanPlace(second.TempPosition, 1, second));
            second.TempPosition = first.Origin;
            Assert.False(Get<GridMap>().CanPlace(second.TempPosition, 1, second));
            Get<SelectionViewController>().Select(second);
            Assert.False(Get<SelectionViewController>().IsValid);
        }

        [Fact]
        public void AnUpgradeTakesItsCostAndCompletesAfterItsTime()
        {
            StartGame();
            OpenIsland();
            var currency = Get<CurrencyStateService>();
            var flowerState = Get<FlowerStateService>();

            // The building is bought and stands under construction for its 60 s.
            var building = EnterPlacement("100", new IntVector(40, 40));
            injectionService.Inject(new PlaceIsoItemCommand(building)).Execute();
            Assert.Equal(0, building.Level);
            Assert.True(building.IsUpgradeInProgress);
            scheduler.Update(59);
            var early = injectionService.Inject(new AcceptUpgradeIsoItemCommand(building));
            early.Execute();
            Assert.False(early.Accepted);
            scheduler.Update(1);
            var flowers = flowerState.GetCurrentFlowers();
            injectionService.Inject(new AcceptUpgradeIsoItemCommand(building)).Execute();
            Assert.Equal(1, building.Level);
            Assert.False(building.IsUpgradeInProgress);
            Assert.Equal(flowers + 10, flowerState.GetCurrentFlowers());
            // Its flowers reach the 10 that unlock scene 001-02, which its popup announces.
            Assert.True(Get<SceneStateService>().HasUnlocked("001-02"));
            Assert.True(Engine.RunUntil(() => Get<PopupLoader>().GetTopControllerType() == typeof(SceneUnlockPopupController), 300));

            // The upgrade to level 2 costs 500 coins, refused without them.
            var refused = injectionService.Inject(new StartUpgradeIsoItemCommand(building));
            refused.Execute();
            Assert.False(refused.Started);
            Get<IGameStateService>().Save(() => currency.AddCurrency(new CostConfig { CurrencyType = CurrencyType.Coins, Amount = 1000 }));
            var coins = currency.GetUsersAmountOfType(CurrencyType.Coins);
            injectionService.Inject(new StartUpgradeIsoItemCommand(building)).Execute();
            Assert.Equal(coins - 500, currency.GetUsersAmountOfType(CurrencyType.Coins));
            Assert.True(building.IsUpgradeInProgress);
            scheduler.Update(600);
            injectionService.Inject(new AcceptUpgradeIsoItemCommand(building)).Execute();
            Assert.Equal(2, building.Level);
            Assert.Equal(flowers + 20, flowerState.GetCurrentFlowers());

            // The change was saved: the next start finds the building at level 2.
            Assert.True(Run(Get<IGameStateService>().ForceSaveGameState().Await()));
            StartGame(signIn: false);
            Assert.Single(Get<IsoItemStateService>().PlayerNonStaticIsoItems, item => item.Id == "100" && item.Level == 2);
        }

        [Fact]
        public void ATapCollectsTheCoinsOfABuildingAndSelectsADecoration()
        {
            StartGame();
            OpenIslandScene();
            var currency = Get<CurrencyStateService>();
            var interaction = Get<IsoItemInteractionService>();
            var building = EnterPlacement("100", new IntVector(40, 40));
            injectionService.Inject(new PlaceIsoItemCommand(building)).Execute();
            scheduler.Update(60);
            injectionService.Inject(new AcceptUpgradeIsoItemCommand(building)).Execute();
            var decoration = EnterPlacement("1", new IntVector(50, 50));
            injectionService.Inject(new PlaceIsoItemCommand(decoration)).Execute();
            scheduler.Update(600);
            var coins = currency.GetUsersAmountOfType(CurrencyType.Coins);

            // The building's 30 coins are collected, nothing is selected.
            TapOnIsland(building.Origin);
            Assert.Equal(coins + 30, currency.GetUsersAmountOfType(CurrencyType.Coins));
            Assert.False(interaction.HasSelection());

            // The decoration is selected, and a second tap on it lets it go.
            TapOnIsland(decoration.Origin);
            Assert.True(interaction.IsSelected(decoration));
            Assert.Equal(IsoItemInteractionMode.SelectionMode, interaction.GetMode());
            TapOnIsland(decoration.Origin);
            Assert.False(interaction.HasSelection());
        }

        /// <summary>
        /// A tap on a grid cell, as the player makes it: the view panned to the cell, and the finger on its screen point,
        /// where the island's touch receiver is the UI object under it.
        /// </summary>
        private void TapOnIsland(IntVector cell)
        {
            var root = Get<SceneLoader>().GetLoadedController<IslandIsometryController>().SceneRoot;
            var middle = root.IsoCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
            var target = root.IsoCamera.ScreenToWorldPoint(Grid.GridToScreenPosition(cell, root.IsoCamera));
            root.IsoCamera.transform.position += new Vector3(target.x - middle.x, target.y - middle.y, 0f);
            var point = Grid.GridToScreenPosition(cell, root.IsoCamera);
            var over = UnityEngine.EventSystems.EventSystem.RaycastAt(point);
            Assert.Same(root.TouchInteractionReceiver.gameObject, over);
            Assert.True(UnityEngine.EventSystems.EventSystem.Release(UnityEngine.EventSystems.EventSystem.Press(over, point)));
        }

        private IsoItemState EnterPlacement(string id, IntVector position)
        {
            var command = injectionService.Inject(new EnterPlacementIsoItemCommand(Config(id), position));
            command.Execute();
            return command.IsoItem;
        }

        private IsoItemConfig Config(string id)
        {
            return Get<IsoItemConfigService>().GetConfig(id).Value;
        }

        /// <summary>
        /// The island's scenes as the island loads them: the construction sites, then the
        /// isometric island, whose grid is laid and whose items get their views.
        /// </summary>
        private void OpenIsland()
        {
            var loader = Get<SceneLoader>();
            Run(loader.Load<IslandConstructionController>(typeof(IslandConstructionRoot)));
            isometry = Run(loader.Load<IslandIsometryController>(typeof(IslandIsometryRoot)));
            Run(loader.Load<IslandContextMenuController>(typeof(IslandContextMenuRoot)));
            InitGridmap();
            Run(isometry.CreateIsoItemViews());
        }

        /// <summary>
        /// A start of the program: the binder, the clock, the UI camera, the sign-in, the bundled
        /// config, then the state loaded, migrated and handed to the state services.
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
            // The start scene's UI camera, which the scenes' canvases render with.
            injectionService.Inject(new InitUICameraCommand(new GameObject("UICamera").AddComponent<Camera>())).Execute();
            LoadConfig();
            // One tier each: the balancing migrations of a new state add nothing.
            Get<ChallengesMigrationConfigService>().Init(new List<ChallengesMigrationConfig> { new ChallengesMigrationConfig() });
            Get<VolumesMigrationConfigService>().Init(new List<VolumesMigrationConfig> { new VolumesMigrationConfig() });
            Get<LandmarkMigrationConfigService>().Init(new List<LandmarkMigrationConfig> { new LandmarkMigrationConfig() });

            LoadState();
        }
    }
}
