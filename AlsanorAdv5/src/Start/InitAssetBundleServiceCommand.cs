/*
 * Async command that sets static DownloadHelper flags from feature switches, then returns the
 * asset bundle service's init enumerator for the caller to step. It picks full initialisation or
 * the funnel variant from scene progress. The flags are set before either init enumerator is
 * created.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Services.AssetBundleManager;

namespace Alsanor.Adv5.Start
{
    public class InitAssetBundleServiceCommand : ICommandAsync
    {
        [Inject] public SceneStateService SceneStateService { private get; set; }
        [Inject] public AssetBundleService AssetBundleService { private get; set; }
        [Inject] public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }
        [Inject] public FeatureSwitchCRCConfigService FeatureSwitchCRCConfigService { private get; set; }
        [Inject] public FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }

        public IEnumerator Execute()
        {
            ErrorAnalyticsService.AddBreadcrumb("init asset bundle service");

            if (FeatureSwitchCRCConfigService.IsEnabled())
            {
                // This flag is only ever set to true here, so with the switch off it keeps
                // whatever value it had. UseTimeouts below, by contrast, is assigned either way.
                DownloadHelper.UseCRC = true;
            }

            DownloadHelper.UseTimeouts = FeatureSwitchesConfigService.IsUsingAssetBundleTimeouts();

            // An unlocked "002-01" scene selects Init; anything else selects InitForFunnel.
            if (SceneStateService.HasUnlocked("002-01"))
            {
                return AssetBundleService.Init();
            }
            else
            {
                return AssetBundleService.InitForFunnel();
            }
        }
    }
}
