/*
 * Placeholder reward with no effect: no sprite, a fixed title and subtitle, a Claim that does
 * nothing, and tracking that reports currency "null" with qty 1.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Services;
using UnityEngine;
using DownloadMonitor = Alsanor.Services.AssetBundleManager.DownloadMonitor;

namespace Alsanor.Adv5.Core
{
    public class NullRewardController : RewardController
    {
        public override IEnumerator<Sprite> GetGenericSprite(DownloadMonitor monitor = null)
        {
            // Returns null rather than an enumerator, so a caller that iterates it without
            // checking will fail.
            return null;
        }

        public override string GetTitleText()
        {
            return "<Null>";
        }

        public override string GetSubtitleText()
        {
            return "0";
        }

        public override void Claim()
        {
        }

        public override Dictionary<string, object> DefaultTrackingParameters()
        {
            var ret = new Dictionary<string, object>();
            ret.Add("currency", "null");
            ret.Add("qty", 1);
            return ret;
        }
    }
}
