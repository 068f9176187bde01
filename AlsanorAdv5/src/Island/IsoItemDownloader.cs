/*
 * Turns island items or item configs into a distinct set of asset bundle names and loads each one
 * through the AssetBundleService, with all of them handed to StartAllAndAwait as a single awaited
 * coroutine. A failed bundle is logged, retries are prepared on the service and its result becomes
 * null. Subclasses can replace the per-bundle step by overriding DownloadAssetBundle.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;
using Logger = NLog.Log;
using static UnityEngine.Mathf;

namespace Alsanor.Adv5.Island
{
    public class IsoItemDownloader
    {
        private readonly Logger Log = NLog.Log.Logger<IsoItemDownloader>();

        [Inject] public IsoItemConfigService IsoItemConfigService { get; set; }
        [Inject] public AssetBundleService AssetBundleService { get; set; }

        public IEnumerator DownloadAssetBundles(
            IEnumerable<IsoItemState> isoItems, 
            DownloadMonitor downloadMonitor = null, 
            bool downloadNextLevels = false)
        {
            return Coroutines.Coroutines.StartAllAndAwait(
                GetAssetBundleNames(isoItems, downloadNextLevels),
                url => DownloadAssetBundle(url, downloadMonitor)
            );
        }

        public IEnumerator DownloadAssetBundles(
            IEnumerable<IsoItemConfig> configs, 
            int level,
            DownloadMonitor downloadMonitor = null)
        {
            return Coroutines.Coroutines.StartAllAndAwait(
                GetAssetBundleNames(configs, level),
                url => DownloadAssetBundle(url, downloadMonitor)
            );
        }

        public IEnumerable<string> GetAssetBundleNames(
            IEnumerable<IsoItemState> isoItems,
            bool isNextLevel = false)
        {
            // Distinct drops repeats, so several items of one config at the same level give one
            // name and one download; the query is lazy and runs only when the names are
            // enumerated.
            return isoItems
                .Select(
                    isoItem =>
                    {
                        // With isNextLevel the bundle for the item's next level is chosen;
                        // DownloadAssetBundles passes its downloadNextLevels flag through as this
                        // value.
                        var level = isNextLevel ? isoItem.NextAssetBundleLevel() : isoItem.AssetBundleLevel();
                        return isoItem.Config.AssetBundleName(level);
                    })
                .Distinct();
        }
        
        public IEnumerable<string> GetAssetBundleNames(
            IEnumerable<IsoItemConfig> configs,
            int level)
        {
            // The level is clamped to the range 1 to MaxLevel for each config. For example, with
            // MaxLevel 5, level 0 asks for level 1 and level 8 asks for level 5.
            return configs.Select(
                config => { return config.AssetBundleName(Clamp(level , 1, config.MaxLevel())); }).Distinct();
        }

        /// <summary>
        /// Virtual hook called once per bundle name; the base version simply calls Download.
        /// </summary>
        protected virtual IEnumerator DownloadAssetBundle(string url, DownloadMonitor monitor)
        {
            return Download(url, monitor);
        }

        protected IEnumerator<AssetBundle> Download(
            string url,
            DownloadMonitor monitor)
        {
            // The Catch handler absorbs the load failure: it warns, lets the service prepare
            // failed downloads for retry, and returns null as the bundle.
            return AssetBundleService
                .LoadAssetBundle(url, monitor)
                .Catch(_ =>
                {
                    Log.Warn("No asset bundle found for: {0}", url);
                    AssetBundleService.PrepareToRetryFailedDownloads();
                    return null;
                });
        }
    }
}
