/*
 * Loads the sprites that mailbox messages refer to and caches each result by asset name, so views
 * can swap them in later. Download collects the downloadable assets of the given messages and
 * chains the new batch after the previous batch's future, so batches run one after another while
 * the assets inside a batch load through StartAllAndAwait. An asset is loaded from an asset bundle
 * when it names one, and otherwise from disk through SpriteUtils. Failed bundle loads are stored
 * as None, so SwapImage and SwapSprite can tell a sprite that was never tried (they leave the
 * target alone) from one that was tried without result (they use the fallback).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.Mailbox {
    public class MailboxDownloader : IDisposable {
        readonly NLog.Log Log = NLog.Log.Logger<MailboxDownloader>();

        /// <summary>
        /// A key that is present means a load was attempted for that name; a None value means no
        /// sprite came back. AddOrReplace lets later loads overwrite earlier ones.
        /// </summary>
        readonly Dictionary<string, OptionalResult<Sprite>> downloadedSprites = new Dictionary<string, OptionalResult<Sprite>>();

        AccumulatedDownloadMonitor downloadMonitor;
        Future<object>             downloadFuture;

        [Inject] public AssetBundleService AssetBundleService { private get; set; }

        public void Download(IEnumerable<MailboxMessage> messages) {
            // SelectMany is lazy, and it is used inside the deferred lambda, so the asset list is
            // only enumerated when this batch actually runs, after any earlier batch.
            var assetsToDownload = messages.SelectMany(message => message.GetDownloadableAssets());
            // On the first call downloadFuture is null and the chain starts from an empty
            // coroutine; otherwise it first awaits the previous future. The field is then replaced
            // by the new batch's future.
            downloadFuture = Coroutines.Coroutines
                                      .Start((!downloadFuture.IsNotNull()
                                                      ? Coroutines.Coroutines.Empty()
                                                      : downloadFuture.Await())
                                                     .ContinueWith(()
                                                                       => Coroutines.Coroutines.StartAllAndAwait(assetsToDownload,
                                                                                                            LoadSprite)));
        }

        public void Dispose() {
            downloadFuture.SafeDispose();
        }

        /// <summary>
        /// True only while the most recent batch has started and not yet completed.
        /// </summary>
        public bool IsDownloading() {
            return downloadFuture.IsNotNull() && downloadFuture.IsStarted && !downloadFuture.IsCompleted;
        }

        /// <summary>
        /// Does nothing until a load has been attempted for the name; after that it sets the loaded
        /// sprite, or the fallback, which is null by default and then clears the image.
        /// </summary>
        public void SwapImage(Image image, string spriteName, Sprite fallback = null) {
            if(!HasAttemptedDownloadForSprite(spriteName)) {
                return;
            }

            var optionalSprite = GetSprite(spriteName);
            image.sprite = optionalSprite.HasValue
                               ? optionalSprite.Value
                               : fallback;
        }

        public void SwapSprite(SpriteRenderer spriteRenderer, float refSize, string spriteName, Sprite fallback) {
            if(!HasAttemptedDownloadForSprite(spriteName)) {
                return;
            }

            // When the renderer already shows a sprite with this name, nothing changes, including
            // its scale.
            if(spriteRenderer.sprite != null && spriteRenderer.sprite.name == spriteName) {
                return;
            }

            var optionalSprite = GetSprite(spriteName);

            spriteRenderer.sprite = optionalSprite.HasValue
                                        ? optionalSprite.Value
                                        : fallback;
            if(spriteRenderer.sprite != null) {
                var boundSize     = spriteRenderer.sprite.bounds;
                // Uniform scale that makes the sprite's height equal refSize; for example, refSize
                // 2 with a bounds height of 0.5 gives a scale of 4 on every axis. Any earlier
                // localScale is replaced.
                var scaleFactorXy = refSize / boundSize.size.y;
                spriteRenderer.transform.localScale = new Vector3(scaleFactorXy, scaleFactorXy, scaleFactorXy);
            }
        }

        bool HasAttemptedDownloadForSprite(string spriteAssetName) {
            return downloadedSprites.ContainsKey(spriteAssetName);
        }

        OptionalResult<Sprite> GetSprite(string spriteAssetName) {
            return downloadedSprites[spriteAssetName];
        }

        IEnumerator LoadSprite(MailboxDownloaderAsset data) {
            return Coroutines.Coroutines.Empty()
                             .ContinueWith(() => !data.BundleName.IsNullOrEmpty() ? LoadSpriteFromAssetBundle(data) : LoadSpriteFromHelpshift(data.AssetName));
        }

        IEnumerator LoadSpriteFromAssetBundle(MailboxDownloaderAsset data) {
            return Coroutines.Coroutines.Empty()
                             .ContinueWith(() => AssetBundleService.LoadAssetAsync<Sprite>(data.BundleName, data.AssetName))
                             .ContinueWith(sprite => {
                                 downloadedSprites.AddOrReplace(data.AssetName, sprite);
                             })
                             .Catch(e => {
                                 downloadedSprites.AddOrReplace(data.AssetName, OptionalResult<Sprite>.None);
                                 Log.Warn("mailbox letter missing sprite: {0}", data.AssetName);
                             });
        }

        IEnumerator LoadSpriteFromHelpshift(string assetName) {
            // An empty asset name loads and records nothing, so swaps for it stay no-ops.
            if(assetName.IsNullOrEmpty()) {
                return Coroutines.Coroutines.Empty();
            }

            return Coroutines.Coroutines.Empty()
                             .ContinueWith(() => SpriteUtils.LoadSpriteFromDisk(assetName))
                             .ContinueWith(optionalSprite => {
                                 downloadedSprites.AddOrReplace(assetName, optionalSprite);
                             });
        }
    }

    /// <summary>
    /// Describes one sprite to load: a bundle name, which may be empty, and an asset name that also
    /// serves as the cache key.
    /// </summary>
    public class MailboxDownloaderAsset {
        public string BundleName;
        public string AssetName;
    }
}
