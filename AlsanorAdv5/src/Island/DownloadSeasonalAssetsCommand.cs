using System.Collections;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Downloads the current season's asset bundle and the seasonal icons, and registers their
    /// sprites; ends when that is done (a missing bundle ends it too, IsLoaded then stays false).
    /// </summary>
    public class DownloadSeasonalAssetsCommand : ICommandAsync
    {
        [Inject] public SeasonalDownloader SeasonalDownloader { private get; set; }

        public IEnumerator Execute()
        {
            return SeasonalDownloader.DownloadAssetBundlesForActiveSeason();
        }
    }
}
