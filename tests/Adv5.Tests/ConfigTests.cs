using System;
using System.Collections.Generic;
using System.IO;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using Alsanor.Coroutines;
using strange.extensions.injector.impl;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The config that ships with the game (Resources/config, Resources/client_config) through the
    /// program's own start steps: the client config, the config service (the game server's config
    /// is not there, so the bundled one stands alone) and InitConfigServicesCommand, which hands
    /// each section to its service.
    /// </summary>
    public class ConfigTests : IDisposable
    {
        private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "adv5-config-tests", Guid.NewGuid().ToString("N"));
        private readonly string previousData = Environment.GetEnvironmentVariable("ADV5_DATA");
        private InjectionBinder binder;

        public ConfigTests()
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
        public void TheBundledConfigReachesTheConfigServices()
        {
            StartConfig();

            var client = Get<ClientConfigService>();
            Assert.Equal(new Version(1, 4, 0), client.LocalVersion);
            Assert.Equal("hd", client.GetClientAssetResolution());
            Assert.Equal("1.4.0", client.GetConfigVersion());

            var building = Get<IsoItemConfigService>().GetConfig("100");
            Assert.True(building.HasValue);
            Assert.Equal(IsoItemCategory.Building, building.Value.Category);
            Assert.Equal(ShopCategory.Building, building.Value.ShopCategory);
            Assert.Equal(new CostConfig { CurrencyType = CurrencyType.Coins, Amount = 300 }, building.Value.Cost);
            Assert.Equal(10, building.Value.LevelConfigs[1].Flowers);
            Assert.Equal(60, building.Value.LevelConfigs[0].Upgrade.Duration);
            Assert.Equal(2, Get<IsoItemConfigService>().GetConfigsByCategory(IsoItemCategory.Decoration).Count);
            Assert.Equal(new[] { "485", "100" }, Get<IsoItemConfigService>().GetShopConfigsInRange(0, 2).ConvertAll(c => c.Id).ToArray());
            Assert.False(Get<IsoItemConfigService>().GetConfig("no such item").HasValue);

            var scenes = Get<SceneConfigService>();
            Assert.Equal(6, new List<SceneConfig>(scenes.Configs).Count);
            var first = scenes.GetConfig("001-01");
            Assert.True(first.IsHiddenObjectScene);
            Assert.Equal("001", first.ChapterId);
            Assert.Equal(1, first.ChapterNumber);
            Assert.False(scenes.GetConfig("001-06").IsHiddenObjectScene);
            Assert.Equal("001-03", scenes.GetNextUnlockableConfig(10).SceneId);
            Assert.Equal(2, scenes.GetSceneIndex(scenes.GetConfig("001-03")));

            var chapters = Get<ChapterConfigService>();
            Assert.True(chapters.IsChapterAvailable(1));
            Assert.Equal(1, chapters.GetAvailableChapterCount());
            Assert.False(chapters.GetTimeLeftTillRelease(2).HasValue);

            var constants = Get<ConstantsConfigService>();
            Assert.Equal(3, constants.EnergyConstantsConfig.MaxEnergyDiscountsPerDay);
            Assert.Equal(25f, constants.CurrencyContantsConfig.DiamondsToCoins);
            var facebookReward = Get<EnergyOfferConfigService>().GetConfig(constants.EnergyConstantsConfig.FacebookRewardTierId);
            Assert.Equal(1, facebookReward.Refill);
            Assert.True(Get<EnergyOfferConfigService>().GetConfig("energy_extension_1").IsEnergyExtension());

            var switches = Get<FeatureSwitchesConfigService>();
            Assert.True(switches.AreIsoItemEffectsEnabled());
            Assert.False(switches.IsPubSubEnabled());
            Assert.Equal(30, switches.TargetFrameRateHd());

            Assert.Equal("bundled-1", Get<ConfigVersionService>().CurrentConfigVersion());
            Assert.False(Get<SupportedVersionConfigService>().NeedsUpdate());

            // The new player's state that the config holds.
            var defaultState = Get<IConfigService>().GetConfig().CreateDefaultGameState();
            Assert.Equal(500, defaultState.UserState.Currency.Coins);
            Assert.Equal(100, defaultState.UserState.EnergyState.MaxEnergy);
        }

        [Fact]
        public void ASectionTheConfigLacksLeavesItsServiceAsItWas()
        {
            StartConfig();

            // The bundled config has no star boxes or seasons: their services answer empty.
            Assert.Empty(Get<StarBoxConfigService>().GetStarBoxRewardItems());
            Assert.Equal(15, Get<StarBoxConfigService>().DropIsoItemThreshold);
            Assert.False(Get<SeasonalConfigService>().GetNextConfig(DateTime.UtcNow).HasValue);
            Assert.False(Get<StoreProductConfigService>().GetConfig("any").HasValue);
        }

        /// <summary>
        /// The start steps of AdventureStartBehaviour that concern the config, on the program's
        /// binder.
        /// </summary>
        private void StartConfig()
        {
            binder = new InjectionBinder();
            var injectionService = new InjectionService(binder.injector);
            injectionService.Inject(new BindDependenciesCommand(binder, injectionService, null)).Execute();
            BindConfigServicesWhereMissing();

            injectionService.Inject(new InitClientConfigServiceCommand()).Execute();
            var configInit = Coroutines.Start(Get<IConfigService>().Init());
            Assert.True(Engine.RunUntil(() => configInit.IsCompleted, 300), "the config did not load");
            Assert.Null(configInit.Error);
            injectionService.Inject(new InitConfigServicesCommand(new PersonalisationConfig())).Execute();
        }

        private T Get<T>()
        {
            return binder.GetInstance<T>();
        }

        /// <summary>
        /// The bindings the config needs, for as long as BindDependenciesCommand does not make them.
        /// </summary>
        private void BindConfigServicesWhereMissing()
        {
            // The game's Scheduler (Core) is not in the build yet: the clock of GameStateTests.
            BindIfMissing<IScheduler>(() => binder.Bind<IScheduler>().To<TestClock>().ToSingleton());
            BindIfMissing<IErrorAnalyticsService>(() => binder.Bind<IErrorAnalyticsService>().To<Breadcrumbs>().ToSingleton());
            BindIfMissing<SettingsStateService>(() => binder.Bind<SettingsStateService>().ToSingleton());
            BindIfMissing<IConfigService>(() => binder.Bind<IConfigService>().To<LocalConfigService>().ToSingleton());
            BindIfMissing<ClientConfigService>(() => binder.Bind<ClientConfigService>().ToSingleton());
            BindIfMissing<ConfigVersionService>(() => binder.Bind<ConfigVersionService>().ToSingleton());
            BindIfMissing<CDNConfigService>(() => binder.Bind<CDNConfigService>().ToSingleton());
            BindIfMissing<ConstantsConfigService>(() => binder.Bind<ConstantsConfigService>().ToSingleton());
            BindIfMissing<FeatureSwitchesConfigService>(() => binder.Bind<FeatureSwitchesConfigService>().ToSingleton());
            BindIfMissing<FeatureSwitchCRCConfigService>(() => binder.Bind<FeatureSwitchCRCConfigService>().ToSingleton());
            BindIfMissing<ChapterConfigService>(() => binder.Bind<ChapterConfigService>().ToSingleton());
            BindIfMissing<SceneConfigService>(() => binder.Bind<SceneConfigService>().ToSingleton());
            BindIfMissing<VolumeConfigService>(() => binder.Bind<VolumeConfigService>().ToSingleton());
            BindIfMissing<CharacterConfigService>(() => binder.Bind<CharacterConfigService>().ToSingleton());
            BindIfMissing<IsoItemConfigService>(() => binder.Bind<IsoItemConfigService>().ToSingleton());
            BindIfMissing<RegionConfigService>(() => binder.Bind<RegionConfigService>().ToSingleton());
            BindIfMissing<EnergyOfferConfigService>(() => binder.Bind<EnergyOfferConfigService>().ToSingleton());
            BindIfMissing<IconLookupConfigService>(() => binder.Bind<IconLookupConfigService>().ToSingleton());
            BindIfMissing<LandmarkMigrationConfigService>(() => binder.Bind<LandmarkMigrationConfigService>().ToSingleton());
            BindIfMissing<ChallengesMigrationConfigService>(() => binder.Bind<ChallengesMigrationConfigService>().ToSingleton());
            BindIfMissing<VolumesMigrationConfigService>(() => binder.Bind<VolumesMigrationConfigService>().ToSingleton());
            BindIfMissing<MailboxConfigService>(() => binder.Bind<MailboxConfigService>().ToSingleton());
            BindIfMissing<PhotoConfigService>(() => binder.Bind<PhotoConfigService>().ToSingleton());
            BindIfMissing<HolidaySalesConfigService>(() => binder.Bind<HolidaySalesConfigService>().ToSingleton());
            BindIfMissing<AviaryConfigService>(() => binder.Bind<AviaryConfigService>().ToSingleton());
            BindIfMissing<DailyLoginBonusConfigService>(() => binder.Bind<DailyLoginBonusConfigService>().ToSingleton());
            BindIfMissing<SeasonalConfigService>(() => binder.Bind<SeasonalConfigService>().ToSingleton());
            BindIfMissing<SegmentationConfigService>(() => binder.Bind<SegmentationConfigService>().ToSingleton());
            BindIfMissing<StarBoxConfigService>(() => binder.Bind<StarBoxConfigService>().ToSingleton());
            BindIfMissing<ChallengesConfigService>(() => binder.Bind<ChallengesConfigService>().ToSingleton());
            BindIfMissing<StoreProductConfigService>(() => binder.Bind<StoreProductConfigService>().ToSingleton());
            BindIfMissing<TimeAttackConfigService>(() => binder.Bind<TimeAttackConfigService>().ToSingleton());
            BindIfMissing<PlayerProfilesConfigService>(() => binder.Bind<PlayerProfilesConfigService>().ToSingleton());
            BindIfMissing<TimeLimitedEventConfigService>(() => binder.Bind<TimeLimitedEventConfigService>().ToSingleton());
            BindIfMissing<VisitFriendsConfigService>(() => binder.Bind<VisitFriendsConfigService>().ToSingleton());
            BindIfMissing<LifeCycleOffersConfigService>(() => binder.Bind<LifeCycleOffersConfigService>().ToSingleton());
            BindIfMissing<LifeCyclePackagesConfigService>(() => binder.Bind<LifeCyclePackagesConfigService>().ToSingleton());
            BindIfMissing<LocalNotificationsConfigService>(() => binder.Bind<LocalNotificationsConfigService>().ToSingleton());
            BindIfMissing<PersonalisationConfigService>(() => binder.Bind<PersonalisationConfigService>().ToSingleton());
            BindIfMissing<SupportedVersionConfigService>(() => binder.Bind<SupportedVersionConfigService>().ToSingleton());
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
        /// Keeps the breadcrumbs, where the program has no error analytics of its own bound.
        /// </summary>
        private class Breadcrumbs : IErrorAnalyticsService
        {
            public readonly List<string> Crumbs = new List<string>();
            public void Init() { }
            public void AddBreadcrumb(string breadcrumb) { Crumbs.Add(breadcrumb); }
            public bool IsInitialized() { return true; }
            public void UpdateUserInfo(string deviceId, string userId) { }
            public void NotifyStart() { }
            public void ReportException(Exception exception) { }
            public void ReportNetworkError(CustomNetworkException exception) { }
            public void ReportWarning(string message, Dictionary<string, object> metadata = null) { }
        }
    }
}
