using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The island as the game opens it (IslandRoot with its sub-scenes, the storage after them),
    /// and its storage: an item stored from the map and placed back from the storage.
    /// </summary>
    public partial class IslandTests
    {
        [Fact]
        public void TheIslandOpensAndAnItemStoredComesBackFromTheStorage()
        {
            StartGame();
            OpenIslandScene();
            Assert.NotNull(Get<SceneLoader>().GetLoadedController<StorageController>());
            var storage = Get<StorageStateService>();
            var flowerState = Get<FlowerStateService>();
            var gridMap = Get<GridMap>();

            var item = EnterPlacement("1", new IntVector(50, 50));
            injectionService.Inject(new PlaceIsoItemCommand(item)).Execute();
            var flowers = flowerState.GetCurrentFlowers();

            // Stored: off the map and its grid, its flowers gone, one in the storage.
            injectionService.Inject(new StoreIsoItemCommand(item, "tap")).Execute();
            Assert.DoesNotContain(item, Get<IsoItemStateService>().PlayerNonStaticIsoItems);
            Assert.Null(gridMap.IsoItemAt(new IntVector(50, 50)));
            Assert.Equal(flowers - 2, flowerState.GetCurrentFlowers());
            Assert.Equal(1, storage.GetStoredIsoItemAmount("1"));

            // Taken from the opened storage and put down where it stood: the same item again,
            // placed, finished, with its flowers, and the storage empty.
            Run(injectionService.Inject(new OpenStorageCommand("test")).Execute());
            injectionService.Inject(new EnterStoragePlacementModeCommand("1", false, new IntVector(50, 50))).Execute();
            var placed = Get<IsoItemInteractionService>().GetSelected();
            Assert.Equal(IsoItemInteractionMode.StoragePlacementMode, Get<IsoItemInteractionService>().GetMode());
            injectionService.Inject(new ConfirmIsoItemInteractionCommand(true)).Execute();
            Assert.False(Get<IsoItemInteractionService>().HasSelection());
            Assert.Equal("1", placed.Id);
            Assert.Equal(1, placed.Level);
            Assert.Equal(new IntVector(50, 50), placed.Origin);
            Assert.Same(placed, gridMap.IsoItemAt(new IntVector(50, 50)));
            Assert.Contains(placed, Get<IsoItemStateService>().PlayerNonStaticIsoItems);
            Assert.Equal(flowers, flowerState.GetCurrentFlowers());
            Assert.Equal(0, storage.GetStoredIsoItemAmount("1"));
            Assert.NotNull(Get<IsoItemViewControllerService>().GetViewController(placed));
        }

        [Fact]
        public void AReturningPlayersIslandOpensWithTheTooltipsOfItsItemsAndItsBirds()
        {
            StartGame();
            // Past the funnel, every item's tooltips answer; the static ones have no levels.
            injectionService.Inject(new global::Alsanor.Adv5.Tutorial.UpdateTutorialStepCommand(string.Empty)).Execute();
            var building = EnterPlacement("100", new IntVector(40, 40));
            injectionService.Inject(new PlaceIsoItemCommand(building)).Execute();

            OpenIslandScene();
            Assert.NotNull(Get<SceneLoader>().GetLoadedController<BirdsController>());
            Assert.Contains(Get<IslandTooltipsController>().GetActiveTooltips(), tooltip => tooltip is TimerTooltipView);
        }

        [Fact]
        public void ABuildingsCoinsFillAtItsRateUpToItsMaximumAndAreCollectedOnce()
        {
            StartGame();
            OpenIslandScene();
            var currency = Get<CurrencyStateService>();

            // Building "100" makes 0.05 coins a second once built, at most 60.
            var building = EnterPlacement("100", new IntVector(40, 40));
            injectionService.Inject(new PlaceIsoItemCommand(building)).Execute();
            scheduler.Update(60);
            injectionService.Inject(new AcceptUpgradeIsoItemCommand(building)).Execute();
            scheduler.Update(600);
            var coins = currency.GetUsersAmountOfType(CurrencyType.Coins);
            injectionService.Inject(new CollectGeneratedResourceCommand(building)).Execute();
            Assert.Equal(coins + 30, currency.GetUsersAmountOfType(CurrencyType.Coins));

            // Collected, it starts again from nothing; left long, it stops at its maximum.
            injectionService.Inject(new CollectGeneratedResourceCommand(building)).Execute();
            Assert.Equal(coins + 30, currency.GetUsersAmountOfType(CurrencyType.Coins));
            scheduler.Update(5000);
            injectionService.Inject(new CollectGeneratedResourceCommand(building)).Execute();
            Assert.Equal(coins + 90, currency.GetUsersAmountOfType(CurrencyType.Coins));
        }

        /// <summary>
        /// The island as the ways back from a scene open it, replacing what was loaded.
        /// </summary>
        private IslandController OpenIslandScene()
        {
            var island = LoadIsland();
            Assert.True(island.IsInitialized);
            return island;
        }
    }
}
