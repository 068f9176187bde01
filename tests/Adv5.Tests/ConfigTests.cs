using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Start;
using Xunit;
using Assert = Xunit.Assert;

namespace Adv5.Tests
{
    /// <summary>
    /// The config that ships with the game (Resources/config, Resources/client_config) through the
    /// program's own start steps: the client config, the config service (the game server serves
    /// the game's defaults, signed, as its operator publishes them) and InitConfigServicesCommand,
    /// which hands each section to its service.
    /// </summary>
    public class ConfigTests : TestGame
    {
        [Fact]
        public void TheBundledConfigReachesTheConfigServices()
        {
            StartConfig();

            var client = Get<ClientConfigService>();
            Assert.Equal(new System.Version(1, 4, 0), client.LocalVersion);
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
            Assert.Equal(7, new List<SceneConfig>(scenes.Configs).Count);
            var first = scenes.GetConfig("001-01");
            Assert.True(first.IsHiddenObjectScene);
            Assert.Equal("001", first.ChapterId);
            Assert.Equal(1, first.ChapterNumber);
            Assert.False(scenes.GetConfig("001-06").IsHiddenObjectScene);
            Assert.Equal("001-03", scenes.GetNextUnlockableConfig(10).SceneId);
            Assert.Equal(2, scenes.GetSceneIndex(scenes.GetConfig("001-03")));

            var chapters = Get<ChapterConfigService>();
            Assert.True(chapters.IsChapterAvailable(1));
            Assert.Equal(2, chapters.GetAvailableChapterCount());
            Assert.False(chapters.GetTimeLeftTillRelease(3).HasValue);

            var constants = Get<ConstantsConfigService>();
            Assert.Equal(3, constants.EnergyConstantsConfig.MaxEnergyDiscountsPerDay);
            Assert.Equal(25f, constants.CurrencyContantsConfig.DiamondsToCoins);
            var facebookReward = Get<EnergyOfferConfigService>().GetConfig(constants.EnergyConstantsConfig.FacebookRewardTierId);
            Assert.Equal(1, facebookReward.Refill);
            Assert.True(Get<EnergyOfferConfigService>().GetConfig("energy_extension_1").IsEnergyExtension());

            var switches = Get<FeatureSwitchesConfigService>();
            Assert.True(switches.AreIsoItemEffectsEnabled());
            Assert.True(switches.IsPubSubEnabled());
            Assert.Equal(30, switches.TargetFrameRateHd());

            Assert.Equal("bundled-1", Get<ConfigVersionService>().CurrentConfigVersion());
            Assert.False(Get<SupportedVersionConfigService>().NeedsUpdate());

            var cafe = Get<CafeConfigService>();
            Assert.Equal(RewardType.Energy, cafe.GetDrinkRewardTemplate().Type);
            Assert.Equal(1, cafe.GetDrinkRewardTemplate().Amount);
            Assert.Equal(2, cafe.TipShopItems.Count);

            // The new player's state that the config holds.
            var defaultState = Get<IConfigService>().GetConfig().CreateDefaultGameState();
            Assert.Equal(500, defaultState.UserState.Currency.Coins);
            Assert.Equal(100, defaultState.UserState.EnergyState.MaxEnergy);
        }

        [Fact]
        public void ASectionTheConfigLacksLeavesItsServiceAsItWas()
        {
            StartConfig();

            // The published defaults have no star boxes or seasons: their services answer empty.
            Assert.Empty(Get<StarBoxConfigService>().GetStarBoxRewardItems());
            Assert.Equal(15, Get<StarBoxConfigService>().DropIsoItemThreshold);
            Assert.False(Get<SeasonalConfigService>().GetNextConfig(DateTime.UtcNow).HasValue);
            Assert.False(Get<StoreProductConfigService>().GetConfig("any").HasValue);
        }

        [Fact]
        public void AConfigNotSignedWithTheServersKeyIsRefused()
        {
            SignIn();
            PublishServerConfig();
            using (var otherKey = RSA.Create())
            {
                Environment.SetEnvironmentVariable(AppEnvironment.SbsPublicKeyVariable, Convert.ToBase64String(otherKey.ExportSubjectPublicKeyInfo()));
            }
            injectionService.Inject(new InitClientConfigServiceCommand()).Execute();
            var error = Assert.Throws<Exception>(() => Run(Get<IConfigService>().Init()));
            Assert.Contains("signature is not valid", error.InnerException.ToString());
        }

        /// <summary>
        /// The start steps of AdventureStartBehaviour that concern the config, on the program's
        /// binder, after the sign-in and the server's config published.
        /// </summary>
        private void StartConfig()
        {
            SignIn();
            PublishServerConfig();
            injectionService.Inject(new InitClientConfigServiceCommand()).Execute();
            Run(Get<IConfigService>().Init());
            injectionService.Inject(new InitConfigServicesCommand(new PersonalisationConfig())).Execute();
        }
    }
}
