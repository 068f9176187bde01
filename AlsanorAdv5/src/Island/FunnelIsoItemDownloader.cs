/*
 * Adds no behaviour of its own; all downloading comes from IsoItemDownloader.
 */
using UnityEngine;
using Alsanor.Services.AssetBundleManager;
namespace Alsanor.Adv5.Island
{
    public class FunnelIsoItemDownloader : IsoItemDownloader
    {
        public FunnelIsoItemDownloader()
        { }
    }
}
