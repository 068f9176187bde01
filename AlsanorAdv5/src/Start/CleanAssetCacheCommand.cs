/*
 * Records a breadcrumb, caps Unity's default asset cache at 150 MiB, then clears the cache once
 * when a PlayerPrefs flag equals 1.
 */
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;
using UnityEngine;

namespace Alsanor.Adv5.Start
{
    public class CleanAssetCacheCommand : ICommand
    {
        [Inject]
        public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }
        
        public void Execute()
        {
            ErrorAnalyticsService.AddBreadcrumb("clean asset cache");
            
            var cache = Caching.defaultCache;
            // 150 * 1024 * 1024 = 157,286,400 bytes.
            cache.maximumAvailableStorageSpace = 150 * 1024 * 1024;
            if (PlayerPrefs.GetInt(PlayerPrefsConstants.CleanAssetCache) == 1) {
                // The flag is reset and saved before clearing, so one request clears once; a
                // missing key reads as 0.
                PlayerPrefs.SetInt(PlayerPrefsConstants.CleanAssetCache, 0);
                PlayerPrefs.Save();
                var cleared = Caching.ClearCache();
            
                Debug.LogWarningFormat("cleaning cache: {0}", cleared);
            }
        }
    }
}
