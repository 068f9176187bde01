/*
 * Loads the current season's sprite bundle and a shared seasonal icons bundle, and registers their
 * sprites in the SeasonalSpriteRegistry. IsLoaded tracks only the season bundle: it is reset to
 * false when a download starts and then set to the season load's result. It therefore stays false
 * when no season is active, even though the icons bundle is still loaded. Load failures are logged
 * and turned into a false result rather than thrown.
 */
using System.Collections;
using System.Collections.Generic;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;
using Logger = NLog.Log;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// This <c>object</c> is responsible for downloading the seasonal asset bundles.
    /// </summary>
    public class SeasonalDownloader
    {
        private readonly Logger Log = NLog.Log.Logger<SeasonalDownloader>();
        
        [Inject]
        public SeasonalStateService SeasonalStateService { private get; set; }

        [Inject]
        public AssetBundleService AssetBundleService { private get; set; }

        [Inject]
        public SeasonalSpriteRegistry SeasonalSpriteRegistry { private get; set; }
        
        /// <summary>
        /// False from the start of each DownloadAssetBundlesForActiveSeason call until the season
        /// bundle has loaded and its sprites are registered.
        /// </summary>
        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Downloads a <c>SeasonalAssetBundle</c> if there is an active seasonal. Loads all sprite from the bundle
        /// and registered them within the <c>SeasonalSpriteRegistry</c>.
        /// </summary>
        /// <returns>
        /// A <c>Coroutine</c> that finishes if the asset bundle has succesfully
        /// been downloaded and the sprites have been registered.
        /// </returns>
        public IEnumerator DownloadAssetBundlesForActiveSeason(DownloadMonitor monitor = null)
        {
            IsLoaded = false;
            var optionalSeasonalState = SeasonalStateService.CurrentSeason;
            if (optionalSeasonalState.HasValue)
            {
                var seasonalState = optionalSeasonalState.Value;
                var seasonBundleName = seasonalState.Config.GetAssetBundleName();
                // Only the season bundle reports to the monitor. The icons bundle loads afterwards
                // with no monitor, whether or not the season load succeeded.
                return LoadAndRegisterSprites(monitor, seasonBundleName)
                    .ContinueWith(success =>
                    {
                        var loadingDone = success;
                        IsLoaded = loadingDone;
                        return loadingDone;
                    })
                    .ContinueWith(() => 
                        LoadAndRegisterSprites(null, string.Format(AssetBundleConstants.SeasonalBundlePathFormat, "icons")));
            }
            
            // With no active season only the icons bundle is loaded, and IsLoaded keeps the false
            // value set above.
            return LoadAndRegisterSprites(null, string.Format(AssetBundleConstants.SeasonalBundlePathFormat, "icons"));
        }
        
        private IEnumerator<bool> LoadAndRegisterSprites(DownloadMonitor monitor, string bundleName)
        {
            // Catch turns a failed load into a null bundle, which RegisterAssets then reports as
            // false.
            return AssetBundleService
                .LoadAssetBundle(bundleName, monitor)
                .Catch(exception =>
                {
                    Log.Warn("No season asset bundle found for: {0}", bundleName);
                    return null;
                })
                .ContinueWith(bundle => RegisterAssets(bundle));   
        }

        /// <summary>
        /// Returns false for a null bundle, so the caller sees the failure without an exception;
        /// otherwise it registers the bundle's sprites and returns true.
        /// </summary>
        private bool RegisterAssets(AssetBundle bundle)
        {
            if (bundle == null)
            {
                return false;
            }
            
            SeasonalSpriteRegistry.Register(bundle);
            return true;
        }
    }
}
