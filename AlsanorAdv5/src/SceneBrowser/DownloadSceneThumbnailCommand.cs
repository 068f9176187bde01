/*
 * Builds a download command for a scene's chapter thumbnail, passing the config's bundle and asset
 * names and the loader image to the base command.
 */
using UnityEngine.UI;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.SceneBrowser
{
    public class DownloadSceneThumbnailCommand : DownloadSpriteAndShowProgressCommand
    {
        public DownloadSceneThumbnailCommand(SceneConfig config, Image loader)
            : base(config.ChapterThumbnailsAssetBundleName(), config.ChapterThumbnailsAssetName(), loader) { }
    }
}
