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

        [Fact]
        public void APlayerOfAnABTestGroupGetsTheGroupsValuesAndOfNoGroupTheDefaults()
        {
            // The operator publishes group b's value of a section; the player is put in that group.
            SbsStandIn.SbsServer.PublishAbTestGroup(AppEnvironment.GetCurrent().SBSGameId, "network", "b", "{\"constants\": {\"alsanor_network\": {\"stars\": 5}}}");
            UnityEngine.PlayerPrefs.SetString("ABGroups", "network=b");
            StartConfig();
            Assert.Equal(5, Get<ConstantsConfigService>().AlsanorNetworkConfig.StarsRequired);
            Assert.Equal("network=b", Get<IConfigService>().ABTestGroups());

            // Out of the group again, the next start has the published value.
            Get<IConfigService>().RevertABTestGroups();
            UnityEngine.Engine.Reset();
            SetupBinding();
            StartConfig();
            Assert.Equal(20, Get<ConstantsConfigService>().AlsanorNetworkConfig.StarsRequired);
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
