using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Landmark
{
    /// <summary>
    /// The level icons of a landmark's sequence, from the landmark's icons bundle
    /// (AssetBundleConstants.LandmarkBundlePathFormat), by the sprite name of the id and level.
    /// </summary>
    public class LandmarkIconDownloader : ILandmarkDownloader
    {
        [Inject] public AssetBundleService AssetBundleService { private get; set; }

        public IEnumerator<Sprite> GetIconAsync(string id, int level, Action<float> onDownloadProgress)
        {
            var assetBundlePath = string.Format(AssetBundleConstants.LandmarkBundlePathFormat, id);
            var monitor = AssetBundleService.CreateDownloadMonitor(assetBundlePath);
            monitor.OnProgress += (bundleName, progress) => onDownloadProgress.Invoke(progress);
            return AssetBundleService.LoadAssetBundle(assetBundlePath, monitor)
                .ContinueWith((AssetBundle assetBundle) =>
                    assetBundle.LoadAsset<Sprite>(string.Format(AssetBundleConstants.LandmarkSpriteNameFormat, id, level)));
        }
    }
}
