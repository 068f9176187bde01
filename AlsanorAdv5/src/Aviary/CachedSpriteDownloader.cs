/*
 * Loads every Sprite in one asset bundle once, keeps them in a cache keyed by name, and hands them
 * to UI Images. Init starts the single bundle load. It must run before any cache miss, because
 * GetIconAsync subscribes to the download monitor and awaits the load future that Init creates.
 * AssignSpriteWhenLoaded hides the image and shows progress through the optional preloader while
 * the bundle downloads. It swaps the sprite in once GetIconAsync yields it. Each started future is
 * kept so Dispose can stop it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Aviary
{
    public class CachedSpriteDownloader : IDisposable
    {
        [Inject] public AssetBundleService AssetBundleService{ private get; set; }
        
        /// <summary>
        /// Keyed by Sprite.name. It is filled only by CacheIcons when the bundle finishes loading,
        /// and Dispose sets it to null, after which lookups fail.
        /// </summary>
        private Dictionary<string, Sprite> cache;
        private Future<object> loadingFuture;
        private Future<object> loadingFutureSingle;
        private AccumulatedDownloadMonitor downloadMonitor;
        private List<Future<object>> loadingFutures;
        
        public CachedSpriteDownloader()
        {
            cache = new Dictionary<string, Sprite>();
            loadingFutures = new List<Future<object>>();
        }
        
        public void Init(string bundleName)
        {
            // Only the first call starts a load; later calls do nothing, even with another bundle
            // name.
            if (loadingFuture == null)
            {
                downloadMonitor = AssetBundleService.CreateDownloadMonitor(bundleName);
                loadingFuture = AssetBundleService.LoadAssetBundle(bundleName, downloadMonitor)
                    .ContinueWith(assetBundle => assetBundle.LoadAllAssets<Sprite>())
                    .ContinueWith(sprites =>
                    {
                        CacheIcons(sprites);
                    })
                    .StartAndCatch();
            }
        }
        
        public void AssignSpriteWhenLoaded(string assetName, Image image, LoadingProgressView preloaderView = null)
        {
            if (preloaderView != null)
            {
                preloaderView.gameObject.SetActive(false);
            }

            // On a cache hit the swap waits for the end of the frame. The async path below still
            // runs and yields the same sprite at once.
            var eggSprite = GetIcon(assetName);
            if (eggSprite != null)
            {
                Coroutines.Coroutines.Start(((IEnumerator) AwaitConstants.WaitForEndOfFrame.Yield()).ContinueWith(
                    () => SwapImage(eggSprite, image)));
            }
            
            image.gameObject.SetActive(false);
            var loadingFuture = GetIconAsync(assetName, progress =>
                {
                    // Progress started
                    if (preloaderView != null)
                    {
                        preloaderView.gameObject.SetActive(true);
                        preloaderView.ProgressImage.fillAmount = progress;
                    }
                })
                .ContinueWith(sprite =>
                {
                    // Completed
                    if (preloaderView != null)
                    {
                        preloaderView.gameObject.SetActive(false);
                    }
                    SwapImage(sprite, image);
                })
                .StartAndCatch();
            // Kept so Dispose can stop loads that are still running.
            loadingFutures.Add(loadingFuture);
        }

        private void SwapImage(Sprite sprite, Image image)
        {
            image.gameObject.SetActive(true);
            image.sprite = sprite;
            image.SetNativeSize();
        }

        public Sprite GetIcon(string assetName)
        {
            if (cache.TryGetValue(assetName, out var sprite))
            {
                return sprite;
            }

            return null;
        }

        public IEnumerator<Sprite> GetIconAsync(string assetName, Action<float> onDownloadProgress)
        {
            var sprite = GetIcon(assetName);
            if (sprite != null)
            {
                return sprite.Yield();
            }
            
            // A handler is added on every miss. It forwards only the progress value and drops the
            // bundle name.
            downloadMonitor.OnProgress += (bundleName, progress) => { onDownloadProgress(progress); };
            // After the load the lookup can still return null if the bundle has no sprite with
            // that name.
            return loadingFuture.Await().ContinueWith(() => GetIcon(assetName));
        }
        
        private void CacheIcons(Sprite[] sprites)
        {
            foreach (var sprite in sprites)
            {
                // Dictionary.Add throws on a repeated key, so two sprites with the same name in
                // the bundle stop the caching partway.
                cache.Add(sprite.name, sprite);
            }
        }

        public void Dispose()
        {
            loadingFutures.ForEach(loading => loading.SafeDispose());
            loadingFutures.Clear();
            loadingFuture.SafeDispose();
            cache = null;
        }
    }
}
