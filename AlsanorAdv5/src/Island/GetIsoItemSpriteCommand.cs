using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using DownloadMonitor = Alsanor.Services.AssetBundleManager.DownloadMonitor;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Gives the finished look of an iso item (level 1) for rewards and cards: from the sprite
    /// registry when its bundle was registered already, else its bundle is loaded (followed by
    /// the monitor) and registered first. Null for an unknown item or a bundle without it.
    /// </summary>
    public class GetIsoItemSpriteCommand
    {
        private readonly string isoItemId;
        private readonly DownloadMonitor monitor;

        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
        [Inject] public IsoItemSpriteRegistry IsoItemSpriteRegistry { private get; set; }
        [Inject] public AssetBundleService AssetBundleService { private get; set; }

        public GetIsoItemSpriteCommand(string isoItemId, DownloadMonitor monitor = null)
        {
            this.isoItemId = isoItemId;
            this.monitor = monitor;
        }

        public IEnumerator<Sprite> Execute()
        {
            var config = IsoItemConfigService.GetConfig(isoItemId);
            if (!config.HasValue)
            {
                return Alsanor.Coroutines.Coroutines.Yield<Sprite>(null);
            }
            if (IsoItemSpriteRegistry.Contains(config.Value))
            {
                return Alsanor.Coroutines.Coroutines.Yield(IsoItemSpriteRegistry.GetShopImage(config.Value));
            }
            return AssetBundleService.LoadAssetBundle(config.Value.AssetBundleName(1), monitor).ContinueWith(bundle =>
            {
                IsoItemSpriteRegistry.Register(bundle);
                return IsoItemSpriteRegistry.GetShopImage(config.Value);
            });
        }
    }
}
