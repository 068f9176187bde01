/*
 * Decides whether the running client must or can update, and whether the device supports emoji.
 * Init picks the version pair for the current platform and parses both strings into
 * System.Version; NeedsUpdate, CanUpdate and MinVersion read those parsed values, so Init must run
 * first. The Android API level is read from Java once and cached for HasEmojiSupport.
 */
using System;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Services.AssetBundleManager;

namespace Alsanor.Adv5.Services
{
    public class SupportedVersionConfigService
    {

        System.Version minVersion;

        System.Version storeVersion;

        [Inject] public ClientConfigService ClientConfigService { private get; set; }
        [Inject] public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        int androidApiLevel;

        public void Init(SupportedVersionConfig config)
        {
            this.ErrorAnalyticsService.AddBreadcrumb("init version service");
            var versionConfig = this.GetVersions(config);
            // System.Version needs two to four numeric parts such as 1.4.2; a null or malformed
            // string throws here and leaves storeVersion unset.
            this.minVersion = new System.Version(versionConfig.ForceUpdateVersion);
            this.storeVersion = new System.Version(versionConfig.RecommendedUpdateVersion);
        }

        SupportedVersionConfig.PlatformConfig.VersionConfig GetVersions(SupportedVersionConfig config)
        {
            // Any platform name other than the three checked below gets the Android versions;
            // AmazonVersions is never read here.
            var selectedVersion = config.Platform.AndroidVersions;

            var platformName = Platform.GetPlatformName();

            if (platformName == "Android")
            {
                selectedVersion = config.Platform.AndroidVersions;
            }
            else if (platformName == "iOS")
            {
                selectedVersion = config.Platform.IOSVersions;
            }
            else if (platformName == "WebGL")
            {
                selectedVersion = config.Platform.WebGLVersions;
            }

            return selectedVersion;
        }

        public bool NeedsUpdate()
        {
            // Example: local 1.4.0 against min_version 1.5.0 gives true; equal versions give
            // false.
            return ClientConfigService.LocalVersion < this.minVersion;
        }

        public bool CanUpdate()
        {
            return ClientConfigService.LocalVersion < storeVersion;
        }

        int GetAndroidApiLevel()
        {
            // Zero marks the level as not yet read; a failed lookup leaves it at zero, so the next
            // call tries again.
            if (androidApiLevel == 0)
            {
                try
                {
                    var version = new AndroidJavaClass("android.os.Build$VERSION");
                    this.androidApiLevel = version.GetStatic<int>("SDK_INT");
                }
                catch (Exception)
                {
                }
            }

            return androidApiLevel;
        }

        public bool HasEmojiSupport()
        {
            return Application.platform != RuntimePlatform.Android
                   || GetAndroidApiLevel() >= NotificationConstants.AndroidApiLevelSupportingEmoji;
        }
        
        public string MinVersion()
        {
            return  this.minVersion.ToString();
        }
    }
}
