using System.Collections.Generic;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.SceneBrowser
{
    /// <summary>
    /// Downloads a sprite from its asset bundle and gives it; the progress image fills with the
    /// download's progress (empty at the start, full once the sprite is there).
    /// </summary>
    public class DownloadSpriteAndShowProgressCommand
    {
        private readonly string bundleName;
        private readonly string assetName;
        private readonly Image progressImage;

        [Inject]
        public AssetBundleService AssetBundleService { private get; set; }

        public DownloadSpriteAndShowProgressCommand(string bundleName, string assetName, Image progressImage)
        {
            this.bundleName = bundleName;
            this.assetName = assetName;
            this.progressImage = progressImage;
        }

        public IEnumerator<Sprite> Execute()
        {
            var monitor = new DownloadMonitor();
            monitor.OnProgress += (bundle, progress) => SetProgress(progress);
            SetProgress(0f);
            return AssetBundleService.LoadAssetAsync<Sprite>(bundleName, assetName, monitor)
                .ContinueWith(sprite =>
                {
                    SetProgress(1f);
                    return sprite;
                });
        }

        private void SetProgress(float progress)
        {
            if (progressImage != null)
            {
                progressImage.fillAmount = progress;
            }
        }
    }
}
