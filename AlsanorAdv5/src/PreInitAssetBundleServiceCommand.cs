/*
 * Adds an error-analytics breadcrumb and hands back the asset bundle service's pre-init coroutine,
 * so the caller must run the returned enumerator for the work to happen.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;


namespace Alsanor.Adv5
{
    public class PreInitAssetBundleServiceCommand:ICommandAsync
    {
        [Inject]
        public AssetBundleService AssetBundleService { private get; set; }
        [Inject]
        public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        public IEnumerator Execute()
        {
            ErrorAnalyticsService.AddBreadcrumb("pre init asset bundles");
            // The breadcrumb is recorded when Execute is called, before any step of the returned
            // coroutine runs.
            return AssetBundleService.PreInit();
        }
    }

}
