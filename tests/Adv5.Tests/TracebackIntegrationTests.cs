/*
 * Checks that initializing Traceback with a key and a user finds the game's two ad network
 * integrations and reports each one's display name, version and the iOS and Android plugin files
 * it needs.
 */
using System.Linq;
using Soomla.Traceback;
using Xunit;

namespace Adv5.Tests
{
    public class TracebackIntegrationTests
    {
        [Fact]
        public void InitializeRegistersBothAdNetworkIntegrations()
        {
            // The integrations live in the game's assembly, which the game has loaded by then.
            Assert.NotNull(typeof(Soomla.Traceback.Integrations.MoPubTracebackIntegration).Assembly);
            SoomlaTraceback.Initialize("key", new SoomlaConfig { UserId = "user" });

            // Single also fails if an integration is registered twice under the same name.
            var mopub = SoomlaTraceback.Integrations.Single(i => i.Name == "mopub");
            Assert.Equal(("MoPub", "3.1.1"), (mopub.DisplayName, mopub.Version));
            Assert.Equal(new[] { "Plugins/iOS/SoomlaTraceback/libMoPubTracebackIntegration.a",
                "Plugins/Android/SoomlaTraceback/libs/MoPubTracebackIntegration.jar" }, mopub.Dependencies);

            var vungle = SoomlaTraceback.Integrations.Single(i => i.Name == "vungle");
            Assert.Equal(("Vungle", "4.0.4"), (vungle.DisplayName, vungle.Version));
            Assert.Equal(new[] { "Plugins/iOS/SoomlaTraceback/libVungleTracebackIntegration.a",
                "Plugins/Android/SoomlaTraceback/libs/VungleTracebackIntegration.jar" }, vungle.Dependencies);
        }
    }
}
