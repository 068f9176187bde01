using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using Alsanor.Coroutines;
using Alsanor.Services;
using strange.extensions.injector.impl;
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
    public class GameStateTests : IDisposable
    {
        private static readonly DateTime Start = new DateTime(2026, 3, 1, 9, 0, 0, DateTimeKind.Utc);

        private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "adv5-gamestate-tests", Guid.NewGuid().ToString("N"));
        private readonly string previousData = Environment.GetEnvironmentVariable("ADV5_DATA");

        private InjectionBinder binder;
        private TestClock scheduler;
        private string loadedJson;

        public GameStateTests()
        {
            Environment.SetEnvironmentVariable("ADV5_DATA", dataFolder);
            Engine.Reset();
        }

        public void Dispose()
        {
            Engine.Reset();
            Environment.SetEnvironmentVariable("ADV5_DATA", previousData);
            if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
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
            Assert.Equal(Alsanor.Adv5.Tutorial.FunnelConstants.StartStep, Get<TutorialStateService>().GetCurrentStep());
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
            Directory.Delete(Path.Combine(dataFolder, "gamestate"), true);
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
            Directory.CreateDirectory(Path.Combine(dataFolder, "gamestate"));

            SignIn();
            var userId = SBS.Authentication.GetUserContext().user_id;
            File.WriteAllText(Path.Combine(dataFolder, "gamestate", userId + ".json"), GameStateSerializer.Serialize(old));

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
            Assert.True(SbsTests.Run(gameStateService.ForceSaveGameState().Await()), "the forced save did not reach the server");
            return GameStateSerializer.Serialize(((GameStateService) gameStateService).GameState);
        }

        private T Get<T>()
        {
            return binder.GetInstance<T>();
        }

        private void SignIn()
        {
            SBS.Init("adv5-test");
            Assert.True(SbsTests.Run(SBS.Authentication.Authenticate(5)));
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

            binder = new InjectionBinder();
            var injectionService = new InjectionService(binder.injector);
            injectionService.Inject(new BindDependenciesCommand(binder, injectionService, null)).Execute();
            BindStateServicesWhereMissing();

            scheduler = (TestClock) binder.GetInstance<IScheduler>();
            scheduler.Init(Start);
            var configInit = Coroutines.Start(Get<IConfigService>().Init());
            Assert.True(Engine.RunUntil(() => configInit.IsCompleted, 300) && configInit.Error == null, "the config did not load");
            InitConfig();

            var gameState = SbsTests.Run(Get<IGameStateService>().Load());
            loadedJson = GameStateSerializer.Serialize(gameState);
            injectionService.Inject(new MigrateGameStateCommand(gameState)).Execute();
            injectionService.Inject(new TimeTravelCommand(gameState)).Execute();
            injectionService.Inject(new InitStateServicesCommand(gameState)).Execute();
            return gameState;
        }

        /// <summary>
        /// The bindings the state needs, for as long as BindDependenciesCommand does not make them:
        /// the state services, their config services and the persistence, as singletons.
        /// </summary>
        private void BindStateServicesWhereMissing()
        {
            // The game's Scheduler (Core) is not in the build yet: a clock that the test moves on.
            binder.Bind<IScheduler>().To<TestClock>().ToSingleton();
            // LocalConfigService is not in the build yet: the bundled config files, read the same way.
            BindIfMissing<IConfigService>(() => binder.Bind<IConfigService>().To<BundledConfigService>().ToSingleton());
            BindIfMissing<IPersistenceStoreProxy>(() => binder.Bind<IPersistenceStoreProxy>().To<PersistenceStoreProxy>().ToSingleton());
            BindIfMissing<IGameStateService>(() => binder.Bind<IGameStateService>().To<GameStateService>().ToSingleton());
            BindIfMissing<ITrackingService>(() => binder.Bind<ITrackingService>().To<SBSTrackingService>().ToSingleton());
            foreach (var type in new[]
            {
                typeof(NewGameStateFactory), typeof(StaticIsoItemFactory),
                typeof(ConstantsConfigService), typeof(SceneConfigService), typeof(IsoItemConfigService), typeof(RegionConfigService),
                typeof(SeasonalConfigService), typeof(HolidaySalesConfigService), typeof(SalesConfigService), typeof(FeatureSwitchesConfigService),
                typeof(LifeCycleOffersConfigService), typeof(AviaryConfigService), typeof(DailyLoginBonusConfigService), typeof(PhotoConfigService),
                typeof(StarBoxConfigService), typeof(ChallengesMigrationConfigService), typeof(VolumesMigrationConfigService), typeof(LandmarkMigrationConfigService),
                typeof(MetaStateService), typeof(TimeTravelStateService), typeof(CurrencyStateService), typeof(EnergyStateService),
                typeof(FlowerStateService), typeof(TutorialStateService), typeof(SceneStateService), typeof(IsoItemStateService),
                typeof(StorageStateService), typeof(CacheStateService), typeof(SalesStateService), typeof(HolidaySalesStateService),
                typeof(LifeCycleSaleStateService), typeof(IslandStateService), typeof(PlayerProfileStateService), typeof(AviaryStateService),
                typeof(SettingsStateService), typeof(StarBoostStateService), typeof(AccomplishmentsStateService), typeof(MaterialStateService),
                typeof(SeasonalStateService), typeof(StarBoxStateService), typeof(PhotobookStateService), typeof(SocialStateService),
                typeof(PaymentStateService), typeof(DailyLoginBonusStateService)
            })
            {
                GetType().GetMethod(nameof(BindSingletonIfMissing), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .MakeGenericMethod(type).Invoke(this, null);
            }
        }

        private void BindSingletonIfMissing<T>()
        {
            BindIfMissing<T>(() => binder.Bind<T>().ToSingleton());
        }

        private void BindIfMissing<T>(Action bind)
        {
            try
            {
                binder.GetInstance<T>();
            }
            catch (strange.extensions.injector.api.InjectionException)
            {
                bind();
            }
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

            // One tier each: the balancing migrations add nothing to these small states.
            Get<ChallengesMigrationConfigService>().Init(new List<ChallengesMigrationConfig> { new ChallengesMigrationConfig() });
            Get<VolumesMigrationConfigService>().Init(new List<VolumesMigrationConfig> { new VolumesMigrationConfig() });
            Get<LandmarkMigrationConfigService>().Init(new List<LandmarkMigrationConfig> { new LandmarkMigrationConfig() });
        }
    }

    /// <summary>
    /// The game's clock as IScheduler has it, moved on by the test: Update advances the time and
    /// runs the jobs that fall due, recurring ones at their interval.
    /// </summary>
    public class TestClock : IScheduler
    {
        private class Job : IDisposable
        {
            public Action<DateTime, float> Action;
            public TimeSpan Interval;
            public bool Recurring;
            public DateTime Due;
            public bool Cancelled;
            public void Dispose() => Cancelled = true;
        }

        private readonly List<Job> jobs = new List<Job>();

        public DateTime UtcNow { get; private set; } = DateTime.UtcNow;

        public DateTime LocalNow => UtcNow.ToLocalTime();

        public double UtcTimeStamp => (UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

        public void Init(DateTime epochTime) => UtcNow = DateTime.SpecifyKind(epochTime, DateTimeKind.Utc);

        public void Update(float deltaTime)
        {
            UtcNow = UtcNow.AddSeconds(deltaTime);
            foreach (var job in jobs.ToList())
            {
                while (!job.Cancelled && job.Due <= UtcNow)
                {
                    job.Action(UtcNow, deltaTime);
                    if (!job.Recurring) job.Cancelled = true;
                    job.Due = job.Due.Add(job.Interval);
                }
            }
            jobs.RemoveAll(job => job.Cancelled);
        }

        public IDisposable Schedule(string name, Action<DateTime, float> action, TimeSpan timeSpan, bool recurring = false, TimeSpan delay = default(TimeSpan))
        {
            var job = new Job { Action = action, Interval = timeSpan, Recurring = recurring, Due = UtcNow.Add(delay).Add(timeSpan) };
            jobs.Add(job);
            return job;
        }

        public IDisposable Schedule(string name, Action action, TimeSpan timeSpan, bool recurring = false, TimeSpan delay = default(TimeSpan))
            => Schedule(name, (now, delta) => action(), timeSpan, recurring, delay);

        public IDisposable ScheduleSecond(string name, Action tickAction) => Schedule(name, tickAction, TimeSpan.FromSeconds(1), true);

        public IDisposable ScheduleSecond(string name, Action<DateTime, float> tickAction) => Schedule(name, tickAction, TimeSpan.FromSeconds(1), true);

        public void ScheduleOnNextFrame(string name, Action action) => Schedule(name, action, TimeSpan.Zero);

        public void Dispose() => jobs.Clear();
    }

    /// <summary>
    /// The config as the game bundles it (Resources/config beside the game assembly), for as long
    /// as LocalConfigService is not in the build: only the default game state is read.
    /// </summary>
    public class BundledConfigService : IConfigService
    {
        private Config config;

        public System.Collections.IEnumerator Init()
        {
            var folder = Path.Combine(Path.GetDirectoryName(typeof(Config).Assembly.Location), "Resources", "config");
            var defaultGameState = File.ReadAllText(Path.Combine(folder, "default_game_state.json"));
            config = Newtonsoft.Json.JsonConvert.DeserializeObject<Config>("{\"default_game_state\": " + defaultGameState + "}");
            return Coroutines.Empty();
        }

        public SupportedVersionConfig GetVersionConfig() => throw new NotSupportedException();

        public Config GetConfig() => config;

        public string ABTestGroups() => string.Empty;

        public string PersonalisationString() => string.Empty;

        public void OverrideABTestGroups(string newGroups) => throw new NotSupportedException();

        public void RevertABTestGroups() => throw new NotSupportedException();
    }
}
