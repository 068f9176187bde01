/*
 * Loads the sprites of one bird's asset bundle and looks them up by name. Init builds the bundle
 * path from the bird id, starts the load with a download monitor, and fills a name-to-sprite cache
 * when the load completes. The synchronous getters return null until then. The async getters
 * return the cached sprite at once, or wait for the same loading future and look again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Landmark;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Aviary
{
    public class AviaryIconDownloader : IDisposable, ILandmarkDownloader
    {
        [Inject] public AssetBundleService AssetBundleService { private get; set; }

        private Dictionary<string, Sprite> cache;
        private Future<object> loadingFuture;
        private AccumulatedDownloadMonitor downloadMonitor;

        public void Init(int birdId)
        {
            cache = new Dictionary<string, Sprite>();

            // The bird id fills the bundle path format, so each downloader serves a single bird's
            // bundle.
            string assetBundlePath = string.Format(AssetBundleConstants.AviaryBirdsBundlePathFormat, birdId);

            downloadMonitor = AssetBundleService.CreateDownloadMonitor(assetBundlePath);
            loadingFuture = AssetBundleService
                .LoadAssetBundle(assetBundlePath, downloadMonitor)
                .ContinueWith((AssetBundle assetBundle) => assetBundle.LoadAllAssets<Sprite>())
                .ContinueWith(CacheIcons)
                .StartAndCatch();
        }

        public Sprite GetIcon(string id, int level)
        {
            // For id "owl" and level 2, the name looked up is "owl_bird-2".
            var spriteName = string.Format("{0}_bird-{1}", id, level);
            return cache.TryGetValue(spriteName, out Sprite icon) ? icon : null;
        }

        public IEnumerator<Sprite> GetIconAsync(string id, int level, Action<float> onDownloadProgress)
        {
            var icon = GetIcon(id, level);
            if (icon != null)
            {
                return icon.Yield();
            }

            // Progress is reported only on this path, when the sprite is not cached yet.
            downloadMonitor.OnProgress += (bundleName, progress) => onDownloadProgress.Invoke(progress);

            return loadingFuture.Await()
                .ContinueWith(() => GetIcon(id, level));
        }

        private void CacheIcons(Sprite[] sprites)
        {
            foreach (var icon in sprites)
            {
                // Dictionary.Add throws ArgumentException if two sprites in the bundle share a
                // name.
                cache.Add(icon.name, icon);
            }
        }

        public void Dispose()
        {
            loadingFuture.SafeDispose();
            // Getters must not be called after Dispose, because the cache is null and TryGetValue
            // would throw NullReferenceException.
            cache = null;
        }

        public Sprite GetHatchling(int id)
        {
            var spriteName = string.Format("{0}_bird-hatchling", id);
            return cache.TryGetValue(spriteName, out Sprite icon) ? icon : null;
        }

        public Sprite GetEgg(int id)
        {
            var spriteName = string.Format("{0}_bird-egg", id);
            return cache.TryGetValue(spriteName, out Sprite icon) ? icon : null;
        }

        public IEnumerator<Sprite> GetEggAsync(int id)
        {
            var spriteName = string.Format("{0}_bird-egg", id);
            return cache.TryGetValue(spriteName, out Sprite icon)
                ? icon.Yield()
                : loadingFuture.Await()
                    .ContinueWith(() => GetEgg(id));
        }
    }
}
