/*
 * Disposable video ad service with PreInit and a coroutine Init. Per ad unit id it preloads, shows
 * (yielding a VideoAdResult), cancels, attaches tracking data and reports the seconds until the
 * request times out; IsSupported returns a bool.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Adv5.Services
{
    public interface IVideoAdsService : IDisposable
    {
        void PreInit();

        IEnumerator Init();

        bool IsSupported();

        int GetSecondsUntilRequestTimeout(string adUnitId);

        IEnumerator<VideoAdResult> Show(string adUnitId);

        IEnumerator Preload(string adUnitId);

        void Cancel(string adUnitId);

        void SetTrackingData(string adUnitId, Dictionary<string, object> data);
    }
}
