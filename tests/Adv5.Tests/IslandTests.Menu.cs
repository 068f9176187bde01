/*
 * Plays the island's context menu through the same inputs a player gives. Each test starts the
 * game, changes configs or saved state before OpenIslandScene, and selects an item with
 * TapOnIsland or DragOnIsland. It then presses buttons of the shown panel through Tap, which
 * asserts the button is visible and takes the tap, then runs two frames. Popups opened by a button
 * are awaited on the PopupLoader's stack, and timers are advanced by calling Update on the
 * scheduler with seconds instead of waiting. Results are checked on the state services, the
 * GridMap and the interaction mode.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Landmark;
using Alsanor.Adv5.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The island's context menu as the player uses it on the opened island: an item tapped (or
    /// dragged) on the island's touch receiver, then the buttons of the panel its menu shows.
    /// </summary>
    public partial class IslandTests
    {
        [Fact]
        public void ABoughtItemIsPlacedFromItsMenuAndMovedByADragOnIt()
        {
            StartGame();
            OpenIslandScene();
            // The coins are read before placement, since confirming item 1 must cost exactly 50 of
            // them.
            var coins = Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins);
            var interaction = Get<IsoItemInteractionService>();
            var gridMap = Get<GridMap>();

            var item = EnterPlacement("1", new IntVector(50, 50));
            Tap(Menu.PlacementView.ConfirmButton);
            Assert.Equal(coins - 50, Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins));
            Assert.Contains(item, Get<IsoItemStateService>().PlayerNonStaticIsoItems);
            // The next one of the row waits to be placed, and is let go.
            Tap(Menu.PlacementView.CancelButton);
            // After the cancel, nothing is selected, so the tap below starts a fresh selection.
            Assert.False(interaction.HasSelection());

            var from = item.Origin;
            // The target is two cells along the x axis from the item's origin.
            var to = from + new IntVector(2, 0);
            TapOnIsland(from);
            Assert.True(Menu.DecorationsView.gameObject.activeSelf);
            // The drag starts on the selected item, which switches the interaction to movement
            // mode and shows the movement panel.
            DragOnIsland(from, to);
            Assert.Equal(IsoItemInteractionMode.MovementMode, interaction.GetMode());
            Assert.True(Menu.MovementView.gameObject.activeSelf);
            Tap(Menu.MovementView.ConfirmButton);
            // After the confirm, the item's origin and both grid cells are checked: the item is at
            // the new cell and the old cell is empty.
            Assert.Equal(to, item.Origin);
            Assert.Same(item, gridMap.IsoItemAt(to));
            Assert.Null(gridMap.IsoItemAt(from));
            Assert.False(interaction.HasSelection());
        }

        [Fact]
        public void TheDecorationsMenuStoresItTheStoragePutsItBackAndItsSellButtonSellsIt()
        {
            StartGame();
            // The storage is open to a player who has seen its tutorial in its chapter.
            Get<ConstantsConfigService>().StorageConstantsConfig.UnlockChapter = 1;
            // The tutorial flag is saved before the island opens, so the storage button can be
            // offered on the first tap.
            Get<IGameStateService>().Save(() => Get<TutorialStateService>().SetHasSeenStorageTutorial());
            OpenIslandScene();
            var storage = Get<StorageStateService>();
            var isoItems = Get<IsoItemStateService>();
            var item = EnterPlacement("1", new IntVector(50, 50));
            // The item is placed by its command, skipping the placement panel that the first test
            // covers.
            injectionService.Inject(new PlaceIsoItemCommand(item)).Execute();

            TapOnIsland(item.Origin);
            Tap(Menu.DecorationsView.StorageButton);
            Assert.DoesNotContain(item, isoItems.PlayerNonStaticIsoItems);
            // Storing removes the item from the island and counts one item "1" in storage.
            Assert.Equal(1, storage.GetStoredIsoItemAmount("1"));

            // Its slot in the storage that opened: taken out onto the island and put down.
            var storageController = Get<SceneLoader>().GetLoadedController<StorageController>();
            // The storage's first slot can appear some frames after the store button. Up to 300
            // frames are given, then 60 more before it is tapped.
            Assert.True(Engine.RunUntil(() => storageController.FirstOrDefaultCellContainer != null, 300));
            Engine.RunFrames(60);
            Tap(storageController.FirstOrDefaultCellContainer.GetCellViewController().View.PointerListener);
            // Tapping the slot enters StoragePlacementMode, in which the placement panel's confirm
            // puts the stored item down.
            Assert.Equal(IsoItemInteractionMode.StoragePlacementMode, Get<IsoItemInteractionService>().GetMode());
            Tap(Menu.PlacementView.ConfirmButton);
            // The placed item is found again by its Id, and Single also proves that exactly one
            // item "1" is on the island.
            var placed = isoItems.PlayerNonStaticIsoItems.Single(isoItem => isoItem.Id == "1");
            Assert.Equal(0, storage.GetStoredIsoItemAmount("1"));
            Tap(storageController.SceneRoot.CloseButton);
            Engine.RunFrames(30);

            var coins = Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins);
            TapOnIsland(placed.Origin);
            Tap(Menu.DecorationsView.SellButton);
            var popup = AwaitPopup<SellIsoItemPopupController>();
            Tap(popup.SceneRoot.SellButton);
            // Confirming in the sell popup gives 25 coins and takes the item off the island.
            Assert.Equal(coins + 25, Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins));
            Assert.DoesNotContain(placed, isoItems.PlayerNonStaticIsoItems);
        }

        [Fact]
        public void TheBuildingsMenuStartsAnUpgradeAndTheTimersButtonFinishesIt()
        {
            StartGame();
            OpenIslandScene();
            // 1000 coins are added so the building can be bought and later upgraded for 500.
            Get<IGameStateService>().Save(() => Get<CurrencyStateService>().AddCurrency(new CostConfig { CurrencyType = CurrencyType.Coins, Amount = 1000 }));
            var building = EnterPlacement("100", new IntVector(40, 44));
            injectionService.Inject(new PlaceIsoItemCommand(building)).Execute();

            // Built in 60 s: its construction menu completes it once the time is over.
            TapOnIsland(building.Origin);
            // The speedup button stays disabled while the 60 s build runs. The Update of 61 s
            // below passes one second beyond it.
            Assert.False(Menu.ConstructionView.SpeedupButton.interactable);
            scheduler.Update(61);
            Tap(Menu.ConstructionView.SpeedupButton);
            // Completing the construction brings the building to level 1.
            Assert.Equal(1, building.Level);
            // Its flowers unlock the next scene, whose popup comes first.
            Tap(AwaitPopup<SceneUnlockPopupController>().SceneRoot.CancelButton);
            // Thirty frames let the cancelled unlock popup close before the building is tapped
            // again.
            Engine.RunFrames(30);

            // Its last displayed level is upgraded in the goldify popup, for 500 coins in 600 s.
            TapOnIsland(building.Origin);
            Tap(Menu.BuildingsView.UpgradeButton);
            var popup = AwaitPopup<GoldifyBuildingPopupController>();
            Tap(popup.SceneRoot.GoldifyButton);
            // The goldify button starts the upgrade instead of finishing it; the level changes
            // only at the timer's end.
            Assert.True(building.IsUpgradeInProgress);
            Engine.RunFrames(30);
            TapOnIsland(building.Origin);
            Assert.True(Menu.TimerView.gameObject.activeSelf);
            // 601 s passes the 600 s upgrade by one second, after which the timer panel's speedup
            // finishes it at level 2.
            scheduler.Update(601);
            Tap(Menu.TimerView.SpeedupButton);
            Assert.Equal(2, building.Level);
            Assert.False(building.IsUpgradeInProgress);
        }

        [Fact]
        public void TheRegionMenuUnlocksTheRegionAndTheObstacleMenuClearsTheObstacle()
        {
            StartGame();
            // A single region at (60, 60) costs 2 compasses and needs no stars. The player is
            // given exactly 2 below, so the unlock must leave 0.
            Get<RegionConfigService>().Init(Newtonsoft.Json.JsonConvert.DeserializeObject<List<RegionConfig>>(
                "[{\"x\": 60, \"y\": 60, \"cost\": {\"compasses\": 2}, \"required_stars\": 0}]"));
            var region = new IsoItemState { Id = "300", Origin = new IntVector(60, 60), Config = Config("300") };
            var obstacle = new IsoItemState
            {
                Id = "400", Origin = new IntVector(50, 45), Level = 1,
                Config = new IsoItemConfig { Id = "400", Category = IsoItemCategory.Obstacle, Cost = new CostConfig { CurrencyType = CurrencyType.Coins, Amount = 20 } }
            };
            var currency = Get<CurrencyStateService>();
            // Both items and the compasses are added in one Save before OpenIslandScene, so the
            // island opens with them.
            Get<IGameStateService>().Save(() =>
            {
                Get<IsoItemStateService>().Add(region);
                Get<IsoItemStateService>().Add(obstacle);
                currency.AddCurrency(new CostConfig { CurrencyType = CurrencyType.Compasses, Amount = 2 });
            });
            OpenIslandScene();

            TapOnIsland(region.Origin);
            Tap(Menu.RegionView.PopupButton);
            Tap(AwaitPopup<RegionUnlockPopupController>().SceneRoot.UnlockButton);
            // Unlocking removes the region item from the player's items.
            Assert.DoesNotContain(region, Get<IsoItemStateService>().PlayerNonStaticIsoItems);
            Assert.Equal(0, currency.GetUsersAmountOfType(CurrencyType.Compasses));
            Engine.RunFrames(30);

            // The clear button asks first, and clears at the second tap.
            var coins = currency.GetUsersAmountOfType(CurrencyType.Coins);
            // The coins are read before clearing so the 20-coin cost can be checked as a
            // difference.
            TapOnIsland(obstacle.Origin);
            Tap(Menu.ClearView.ClearButton);
            // After the first tap the obstacle is still there, so that tap only asks.
            Assert.Contains(obstacle, Get<IsoItemStateService>().PlayerNonStaticIsoItems);
            Tap(Menu.ClearView.ClearButton);
            Assert.DoesNotContain(obstacle, Get<IsoItemStateService>().PlayerNonStaticIsoItems);
            Assert.Equal(coins - 20, currency.GetUsersAmountOfType(CurrencyType.Coins));
            // The cleared obstacle's origin cell holds no item any more.
            Assert.Null(Get<GridMap>().IsoItemAt(obstacle.Origin));
        }

        [Fact]
        public void TheLandmarksMenuOpensTheRenovationPopup()
        {
            StartGame();
            // Landmark 51, unlocked from the first chapter, has two renovations ahead.
            var config = Config("51");
            // The unlock chapter is set on the shared config before the island opens, so the
            // landmark is open from the first chapter.
            config.Unlock.Chapter = 1;
            config.LevelConfigs = new List<IsoItemConfig.LevelConfig> { new IsoItemConfig.LevelConfig(), new IsoItemConfig.LevelConfig(), new IsoItemConfig.LevelConfig() };
            Get<IGameStateService>().Save(() => Get<TutorialStateService>().SetHasSeenLandmarkTutorial());
            OpenIslandScene();
            var landmark = Get<IsoItemStateService>().CurrentIsoItems.Single(isoItem => isoItem.Id == "51");

            TapOnIsland(landmark.Origin);
            Assert.True(Menu.LandmarksView.gameObject.activeSelf);
            Tap(Menu.LandmarksView.UpgradeButton);
            // The popup receives the tapped landmark, and opening it drops the island's selection.
            Assert.Same(landmark, AwaitPopup<LandmarkPopupController>().IsoItem);
            Assert.False(Get<IsoItemInteractionService>().HasSelection());
        }

        [Fact]
        public void ALandmarksRenovationStepsEndInItsUpgradeAfterWhichItMakesEnergy()
        {
            StartGame();
            Config("51").Unlock.Chapter = 1;
            Get<IGameStateService>().Save(() => Get<TutorialStateService>().SetHasSeenLandmarkTutorial());
            OpenIslandScene();
            var landmark = Get<IsoItemStateService>().CurrentIsoItems.Single(isoItem => isoItem.Id == "51");
            // A local scheduler taken from the injector drives the hour-long cooldowns between
            // bars.
            var scheduler = Get<IScheduler>();
            var coins = Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins);
            injectionService.Inject(new OpenLandmarkPopupCommand(landmark)).Execute();
            var popup = AwaitPopup<LandmarkPopupController>();

            // The defaults' first level: two dots of 5 flowers and the level, each two bars, each bar
            // followed by an hour's cooldown; the last bar buys the upgrade.
            for (var bar = 0; bar < 6; bar++)
            {
                // Each bar's button must become visible within 90 frames. The message names the
                // bar that failed.
                Assert.True(Engine.RunUntil(() => popup.SceneRoot.BarkView.RenovationButton.gameObject.activeInHierarchy, 90), "bar " + bar);
                Tap(popup.SceneRoot.BarkView.RenovationButton);
                Engine.RunFrames(30);
                // 3600 s ends the hour's cooldown after each bar.
                scheduler.Update(3600);
            }
            // Six bars are three steps of two: two dots and the level. They leave the upgrade in
            // progress, with 100 coins spent and 10 flowers from the two 5-flower dots.
            Assert.True(landmark.IsUpgradeInProgress);
            Assert.Equal(coins - 100, Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins));
            Assert.Equal(10, landmark.GetFlowers());

            // The upgrade is accepted through its command. The landmark reaches level 2 with its
            // bar progress reset to 0 and 20 flowers.
            injectionService.Inject(new AcceptUpgradeIsoItemCommand(landmark)).Execute();
            Assert.Equal((2, 0, 20), (landmark.Level, landmark.LevelBarProgress, landmark.GetFlowers()));
            Assert.Equal(BarkState.None, landmark.GetBarkState(scheduler.UtcNow));
            // One hour after the upgrade, the landmark reports 20 generated coins.
            Assert.Equal(20, landmark.GetCurrentGeneratedCoins(scheduler.UtcNow.AddHours(1)).Amount);
        }

        [Fact]
        public void TheLandmarkTutorialEndsOnItsPopupWhoseCloseGivesTheIslandItsButtonsBack()
        {
            StartGame();
            // Landmark 50 unlocked from the first chapter: its tutorial starts on arrival and
            // goes on at each tap on the touch overlay.
            Config("50").Unlock.Chapter = 1;
            OpenIslandScene();
            // The tutorial's touch targets are the children of the TouchOverlay pool's transform.
            var overlay = PathologicalGames.PoolManager.Pools["TouchOverlay"].transform;
            // Each frame, every active overlay child is tapped, which pushes the tutorial on,
            // until the landmark popup is on top or 600 frames pass.
            Assert.True(Engine.RunUntil(() =>
            {
                for (var i = 0; i < overlay.childCount; i++)
                    if (overlay.GetChild(i).gameObject.activeSelf) EventSystem.Tap(overlay.GetChild(i).gameObject);
                return Get<PopupLoader>().GetTopControllerType() == typeof(LandmarkPopupController);
            }, 600));
            var play = Get<SceneLoader>().GetLoadedController<global::Alsanor.Adv5.IslandUI.IslandUIController>().SceneRoot.PlayButton;
            var popup = AwaitPopup<LandmarkPopupController>();
            // The island's play button stays hidden while the popup is open, and must come back
            // within 300 frames of its close.
            Assert.False(play.gameObject.activeSelf);
            Tap(popup.SceneRoot.CloseButton);
            Assert.True(Engine.RunUntil(() => play.gameObject.activeSelf, 300));
        }

        /// <summary>
        /// The menu is looked up on every use, so it always follows the currently loaded context
        /// menu controller.
        /// </summary>
        private IslandContextMenuRoot Menu => Get<SceneLoader>().GetLoadedController<IslandContextMenuController>().SceneRoot;

        private static void Tap(Component target)
        {
            // Both asserts carry the target's name, so a failed tap names the button that was
            // hidden or refused it.
            Assert.True(target.gameObject.activeInHierarchy, target.name + " is shown");
            Assert.True(EventSystem.Tap(target.gameObject), target.name + " takes the tap");
            // Two frames let the tap's effects settle before the caller checks them.
            Engine.RunFrames(2);
        }

        private T AwaitPopup<T>() where T : class, ISceneController
        {
            // This is the same wait as the economy tests' AwaitPopup, with a message naming the
            // popup that never opened.
            Assert.True(Engine.RunUntil(() => Get<PopupLoader>().GetTopControllerType() == typeof(T), 300), typeof(T).Name + " opens");
            Engine.RunFrames(30);
            return Get<SceneLoader>().GetLoadedController<T>();
        }

        /// <summary>
        /// A finger down where one cell shows, moved to where another shows, and lifted.
        /// </summary>
        private void DragOnIsland(IntVector from, IntVector to)
        {
            var root = Get<SceneLoader>().GetLoadedController<IslandIsometryController>().SceneRoot;
            // Both cells are turned into screen points through the island's IsoCamera, so the drag
            // follows what the player would see.
            var start = Grid.GridToScreenPosition(from, root.IsoCamera);
            var end = Grid.GridToScreenPosition(to, root.IsoCamera);
            var finger = EventSystem.Press(root.TouchInteractionReceiver.gameObject, start);
            // There are ten moves along a straight line, from step/10 = 0.1 to 1.0, so the last
            // move lands exactly on the target cell.
            for (var step = 1; step <= 10; step++)
            {
                EventSystem.Move(finger, Vector2.Lerp(start, end, step / 10f));
            }
            EventSystem.Release(finger);
            // Two frames after the release let the movement mode take effect before the test
            // checks it.
            Engine.RunFrames(2);
        }
    }
}
