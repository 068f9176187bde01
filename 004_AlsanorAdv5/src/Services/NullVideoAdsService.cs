using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Video ads where no ad network runs (desktop and editor): not supported, so callers hide
    /// their ad buttons, and a Show that comes anyway fails at once without a reward.
    /// </summary>
    public class NullVideoAdsService : IVideoAdsService
    {
        readonly NLog.Log Log = NLog.Log.Logger<NullVideoAdsService>();

        readonly Dictionary<string, Dictionary<string, object>> trackingData = new Dictionary<string, Dictionary<string, object>>();

        public void PreInit()
        {
            Log.Debug("pre init");
        }

        public IEnumerator Init()
        {
            Log.Debug("init");
            yield break;
        }

        public bool IsSupported()
        {
            return false;
        }

        public int GetSecondsUntilRequestTimeout(string adUnitId)
        {
            return 0;
        }

        public IEnumerator<VideoAdResult> Show(string adUnitId)
        {
            Log.Info("no video ad to show for {0}", adUnitId);
            return Coroutines.Coroutines.Yield(VideoAdResult.Failure);
        }

        public IEnumerator Preload(string adUnitId)
        {
            yield break;
        }

        public void Cancel(string adUnitId)
        {
            trackingData.Remove(adUnitId);
        }

        public void SetTrackingData(string adUnitId, Dictionary<string, object> data)
        {
            trackingData[adUnitId] = data;
        }

        public void Dispose()
        {
            trackingData.Clear();
        }
    }
}
