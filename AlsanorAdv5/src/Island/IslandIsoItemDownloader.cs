/*
 * Downloads asset bundles for island items and registers their contents in IsoItemSpriteRegistry.
 * Both download paths end in RegisterAssets. DownloadAndSwapVisuals fetches the bundle for the
 * item's current asset bundle level, then swaps the placed item's sprite and animation to the
 * newly registered art.
 */
using System.Collections;
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;

namespace Alsanor.Adv5.Island
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    public class IslandIsoItemDownloader : IsoItemDownloader
    {
        private readonly Log Log = Log.Logger<IslandIsoItemDownloader>();

        public IslandIsoItemDownloader()
        { }

        [Inject]
        public IsoItemSpriteRegistry IsoItemSpriteRegistry { private get; set; }
        [Inject]
        public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

        public Future<object> DownloadAndSwapVisuals(IsoItemState isoItem)
        {
            // The swap is chained as the OnComplete step after the download, so it reads the
            // registry after RegisterAssets has run.
            return DownloadAssetBundle(isoItem.Id, isoItem.AssetBundleLevel())
                .OnComplete(() => SwapSprite(isoItem))
                .StartAndCatch();
        }

        public IEnumerator DownloadAssetBundle(string isoItemId, int isoItemLevel, DownloadMonitor monitor = null)
        {
            var optionalConfig = IsoItemConfigService.GetConfig(isoItemId);

            // A missing config is not treated as an error: a warning is logged and an empty
            // coroutine is returned, so callers yielding on it just continue.
            if (optionalConfig.HasValue)
            {
                var config = optionalConfig.Value;
                // The bundle name comes from the config for a given level, so one item id can map
                // to different bundles at different levels.
                var url = config.AssetBundleName(isoItemLevel);
                return Download(url, monitor)
                        .OnComplete(bundle => RegisterAssets(bundle));
            }

            Log.Warn("No config found for: {0}", isoItemId);
            return Coroutines.Empty();
        }

        /// <summary>
        /// This override serves callers that already hold a bundle url, and it adds the same
        /// registration step.
        /// </summary>
        protected override IEnumerator DownloadAssetBundle(string url, DownloadMonitor monitor)
        {
            return Download(url, monitor)
                    .OnComplete(bundle => RegisterAssets(bundle));
        }

        private void RegisterAssets(AssetBundle bundle)
        {
            // A null bundle is skipped, so a download that yields no bundle leaves the registry
            // unchanged.
            if (bundle != null)
                IsoItemSpriteRegistry.Register(bundle);
        }

        private void SwapSprite(IsoItemState isoItem)
        {
            var sprite = IsoItemSpriteRegistry.GetSprite(isoItem, false);
            var animation = IsoItemSpriteRegistry.GetAnimationFrames(isoItem);
            var isoItemViewController = IsoItemViewControllerService.GetViewController(isoItem);

            // When no view controller is returned for the item, nothing is updated, though both
            // lookups above still run.
            if (isoItemViewController != null)
            {
                isoItemViewController.SetSprite(sprite);

                // The animation is replaced only when frames exist; otherwise only the sprite
                // changes.
                if (!animation.IsNullOrEmpty())
                    isoItemViewController.SetAnimation(animation);
            }
        }
    }
}
