using Alsanor.Services.AssetBundleManager;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// The platform the game runs on, by the name its per-platform files are kept under (Android, iOS).
    /// </summary>
    public static class PlatformUtil
    {
        public static string CurrentPlatform()
        {
            return Platform.GetPlatformName();
        }
    }
}
