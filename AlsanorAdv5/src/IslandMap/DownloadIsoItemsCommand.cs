using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandMap
{
    /// <summary>
    /// Downloads the asset bundles of every item of the current island (one download per bundle)
    /// with the given downloader; ends when all are done.
    /// </summary>
    public class DownloadIsoItemsCommand : ICommandAsync
    {
        private readonly IsoItemDownloader downloader;

        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }

        public DownloadIsoItemsCommand(IsoItemDownloader downloader)
        {
            this.downloader = downloader;
        }

        public IEnumerator Execute()
        {
            return downloader.DownloadAssetBundles(IsoItemStateService.CurrentIsoItems);
        }
    }
}
