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
    }
}
