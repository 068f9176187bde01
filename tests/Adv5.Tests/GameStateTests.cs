using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using Alsanor.Services;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The player's game state through the game's own services, joined by the program's binder:
    /// a new player's state, its changes through the state services, the save to the device and
    /// the stand-in game server, and the migration of an old save. Each test has a data folder of
    /// its own (ADV5_DATA).
    /// </summary>
    public class GameStateTests : TestGame
    {
        private static readonly DateTime Start = new DateTime(2026, 3, 1, 9, 0, 0, DateTimeKind.Utc);

        private IScheduler scheduler;
        private string loadedJson;

        public GameStateTests() : base(bind: false)
        {
        }

        [Fact]
        public void ANewPlayersStateChangesAndReloadsEqualAfterSave()
        {
            var gameState = StartGame();
            var user = gameState.UserState;
            var startCoins = user.Currency.Coins;
            var startEnergy = user.EnergyState.CurrentEnergy;
            var secondsPerEnergy = user.EnergyState.SecondsPerEnergy;
            Assert.True(startCoins >= 120, "a new player has coins to spend");
            Assert.True(startEnergy > 30 && secondsPerEnergy > 0, "a new player has energy that refills");
            Assert.True(Get<SceneStateService>().HasUnlocked("001-01"));
            Assert.Equal(global::Alsanor.Adv5.Tutorial.FunnelConstants.StartStep, Get<TutorialStateService>().GetCurrentStep());
            Assert.NotEmpty(gameState.MetaState.Migrations);

            var gameStateService = Get<IGameStateService>();
            var currency = Get<CurrencyStateService>();
            var energy = Get<EnergyStateService>();
            var isoItems = Get<IsoItemStateService>();
            var storage = Get<StorageStateService>();
            var scenes = Get<SceneStateService>();

            // Coins spent.
            var cost = new CostConfig { CurrencyType = CurrencyType.Coins, Amount = 120 };
            Assert.True(currency.CanBuy(cost));
            gameStateService.Save(() => currency.RemoveCurrency(cost));
            Assert.Equal(startCoins - 120, currency.GetUsersAmountOfType(CurrencyType.Coins));

            // Energy used, then refilled one point per interval.
            var perScene = energy.GetEnergyPerScene();
            gameStateService.Save(() => energy.ConsumeEnergy(perScene * 3));
            Assert.Equal(startEnergy - perScene * 3, energy.EnergyState.CurrentEnergy);
            scheduler.Update(secondsPerEnergy * 2 + 10);
            Assert.Equal(startEnergy - perScene * 3 + 2, energy.EnergyState.CurrentEnergy);
            Assert.False(energy.IsFullEnergy());

            // An item placed, then a second one taken into storage.
            var benchConfig = Get<IsoItemConfigService>().GetConfig("bench").Value;
            var bench = IsoItemStateHelper.CreateIsoItemFromConfig(benchConfig, new IntVector(40, 42), Get<IsoItemConfigService>());
            bench.Level = 1;
            var stool = IsoItemStateHelper.CreateIsoItemFromConfig(benchConfig, new IntVector(44, 42), Get<IsoItemConfigService>());
            stool.Level = 1;
            gameStateService.Save(() =>
            {
                isoItems.Add(bench);
                isoItems.Add(stool);
                Get<FlowerStateService>().AddFlowers(bench.GetFlowers() + stool.GetFlowers());
            });
            gameStateService.Save(() =>
            {
                Assert.True(isoItems.Remove(stool));
                storage.Add(stool);
                Get<FlowerStateService>().RemoveFlowers(stool.GetFlowers());
            });
            Assert.Equal(1, storage.GetStoredIsoItemAmount("bench"));
            Assert.Contains(bench, isoItems.PlayerNonStaticIsoItems);
            Assert.DoesNotContain(stool, isoItems.PlayerNonStaticIsoItems);

            // A scene played to its first star and the next scene unlocked by the flowers.
            var firstScene = scenes.GetScene("001-01");
            gameStateService.Save(() => scenes.FinishHiddenObjectScene(firstScene, 1200, true, 0, true));
            Assert.Equal(1, firstScene.Stars);
            Assert.Equal(200, firstScene.MasteryToNextStar);
            Assert.Equal(1, firstScene.Clues);
            Assert.Equal("001-02", scenes.GetSceneToUnlock().SceneId);
            gameStateService.Save(() => scenes.Unlock("001-02"));

            var saved = ForceSave();

            // A new start of the program loads the same state, from the device and the server.
            StartGame();
            Assert.Equal(saved, loadedJson);
            Assert.Equal(startCoins - 120, Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins));
            Assert.Equal(1, Get<StorageStateService>().GetStoredIsoItemAmount("bench"));
            Assert.Single(Get<IsoItemStateService>().PlayerNonStaticIsoItems, item => item.Id == "bench");
            Assert.Equal(1, Get<SceneStateService>().GetScene("001-01").Stars);
            Assert.True(Get<SceneStateService>().HasUnlocked("001-02"));

            // Without the device copy the server's copy is loaded.
            saved = ForceSave();
            Directory.Delete(Path.Combine(DataFolder, "gamestate"), true);
            StartGame();
            Assert.Equal(saved, loadedJson);
        }

        [Fact]
        public void SpendingMoreThanTheBalanceIsRefusedAndLeavesTheBalance()
        {
            StartGame();
            var currency = Get<CurrencyStateService>();
            var diamonds = currency.GetUsersAmountOfType(CurrencyType.Diamonds);
            var cost = new CostConfig { CurrencyType = CurrencyType.Diamonds, Amount = diamonds + 25 };

            // The callers ask first, and offer the missing amount in the shop.
            Assert.False(currency.CanBuy(cost));
            Assert.Equal(new CostConfig { CurrencyType = CurrencyType.Diamonds, Amount = 25 }, currency.GetMissingCurrency(cost));
            Assert.Throws<InvalidOperationException>(() => Get<IGameStateService>().Save(() => currency.RemoveCurrency(cost)));
            Assert.Equal(diamonds, currency.GetUsersAmountOfType(CurrencyType.Diamonds));

            var energy = Get<EnergyStateService>();
            Assert.False(energy.HasEnoughEnergyToPlayScene(energy.EnergyState.CurrentEnergy + 1));
            Assert.Throws<InvalidOperationException>(() => energy.ConsumeEnergy(energy.EnergyState.CurrentEnergy + 1));
        }

        [Fact]
        public void AnOldSavedStateMigrates()
        {
            // A save of the old format: scene progress in the old fields, no creation time, an
            // inventory instead of a storage, and none of the later features' start values.
            var old = new GameState();
            old.UserState.SceneState["001-01"] = new SceneState { Id = "001-01", clues_v1 = 1, stars_v1 = 3 };
            old.UserState.inventory_v1 = new List<IsoItemState> { new IsoItemState { Id = "bench", Level = 1 } };
            old.UserState.Tutorial.CurrentStep = string.Empty;
            old.UserState.Tutorial.HasSeenStorageTutorial = true;
            old.UserState.Currency.Coins = 42;
            old.UserState.EnergyState.MaxEnergy = 50;
            old.UserState.EnergyState.CurrentEnergy = 50;
            old.UserState.EnergyState.SecondsPerEnergy = 300;
            old.UserState.EnergyState.EnergyPerScene = 10;
            Directory.CreateDirectory(Path.Combine(DataFolder, "gamestate"));

            var userId = SignIn();
            File.WriteAllText(Path.Combine(DataFolder, "gamestate", userId + ".json"), GameStateSerializer.Serialize(old));

            var gameState = StartGame(signIn: false);
            var scene = gameState.UserState.SceneState["001-01"];
            Assert.Equal(3, scene.Stars);
            Assert.Equal(1, scene.Clues);
            Assert.Equal(0, scene.stars_v1);
            Assert.Equal(MigrateUserCreatedTimestamp.CreatedTimestamp, gameState.MetaState.UserCreated);
            Assert.Null(gameState.UserState.inventory_v1);
            Assert.Equal(1, Get<StorageStateService>().GetStoredIsoItemAmount("bench", StorageStateService.BucketType.Inbox));
            Assert.False(gameState.UserState.Tutorial.HasSeenStorageTutorial);
            Assert.Equal(42, Get<CurrencyStateService>().GetUsersAmountOfType(CurrencyType.Coins));
            Assert.Equal(MigrateGameStateCommand.Migrations().Count(), gameState.MetaState.Migrations.Count);

            // Migrated once: the next start runs none again.
            var migratedJson = GameStateSerializer.Serialize(gameState);
            var next = StartGame(signIn: false);
            Assert.Equal(3, next.UserState.SceneState["001-01"].Stars);
            Assert.Equal(MigrateGameStateCommand.Migrations().Count(), next.MetaState.Migrations.Count);
        }

        /// <summary>
        /// Saves on the device and the server, waits for the server, and gives the saved state.
        /// </summary>
        private string ForceSave()
        {
            var gameStateService = Get<IGameStateService>();
            Assert.True(Run(gameStateService.ForceSaveGameState().Await()), "the forced save did not reach the server");
            return GameStateSerializer.Serialize(((GameStateService) gameStateService).GameState);
        }

        /// <summary>
        /// A start of the program as AdventureStartBehaviour runs it: the binder, the clock, the
        /// sign-in, the config, then the state loaded, migrated, checked for time travel and handed
        /// to the state services.
        /// </summary>
        private GameState StartGame(bool signIn = true)
        {
            Engine.Reset();
            if (signIn)
            {
                SignIn();
            }

            SetupBinding();

            scheduler = Get<IScheduler>();
            scheduler.Init(Start);
            PublishServerConfig();
            Run(Get<IConfigService>().Init());
            InitConfig();

            var gameState = Run(Get<IGameStateService>().Load());
            loadedJson = GameStateSerializer.Serialize(gameState);
            injectionService.Inject(new MigrateGameStateCommand(gameState)).Execute();
            injectionService.Inject(new TimeTravelCommand(gameState)).Execute();
            injectionService.Inject(new InitStateServicesCommand(gameState)).Execute();
            return gameState;
        }

        /// <summary>
        /// A chapter of five hidden-object scenes and its adventure scene, a bench to place, and
        /// the constants the state services read.
        /// </summary>
        private void InitConfig()
        {
            Get<ConstantsConfigService>().Init(new ConstantsConfig
            {
                Energy = new EnergyConstantsConfig { SceneEnergyDiscountDuration = 30, MaxEnergyDiscountsPerDay = 2 },
                Tutorial = new TutorialConstantsConfig(),
                AlsanorNetwork = new AlsanorNetworkConstantsConfig(),
                AnonymousPeerGroup = new APGConstantsConfig(),
                StorageConstantsConfig = new StorageConstantsConfig()
            });

            var scenes = new List<SceneConfig>();
            for (var number = 1; number <= 6; number++)
            {
                scenes.Add(new SceneConfig
                {
                    SceneId = "001-0" + number,
                    Mastery = number == 6 ? new long[0] : new long[] { 1000, 2000, 3000, 4000, 5000 },
                    ClueIds = new[] { "clue_a", "clue_b" },
                    Unlock = new SceneConfig.UnlockConfig { Flowers = (number - 1) * 10, Stars = number == 6 ? 10 : 0 }
                });
            }
            Get<SceneConfigService>().Init(scenes);

            Get<IsoItemConfigService>().Init(new List<IsoItemConfig>
            {
                new IsoItemConfig
                {
                    Id = "bench",
                    Category = IsoItemCategory.Decoration,
                    LevelConfigs = new List<IsoItemConfig.LevelConfig>
                    {
                        new IsoItemConfig.LevelConfig { Flowers = 0 },
                        new IsoItemConfig.LevelConfig { Flowers = 15 }
                    }
                }
            });
            Get<RegionConfigService>().Init(new List<RegionConfig>());
            // The bundled cafe section: the tip shop seeds its energy per drink from it.
            Get<CafeConfigService>().Init(Get<IConfigService>().GetConfig().Cafe);

            // One tier each: the balancing migrations add nothing to these small states.
            Get<ChallengesMigrationConfigService>().Init(new List<ChallengesMigrationConfig> { new ChallengesMigrationConfig() });
            Get<VolumesMigrationConfigService>().Init(new List<VolumesMigrationConfig> { new VolumesMigrationConfig() });
            Get<LandmarkMigrationConfigService>().Init(new List<LandmarkMigrationConfig> { new LandmarkMigrationConfig() });
        }
    }
}
