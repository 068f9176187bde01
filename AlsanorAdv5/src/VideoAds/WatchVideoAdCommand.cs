using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.VideoAds
{
    /// <summary>
    /// Shows a rewarded video ad on the video ads screen and hands the outcome to the feature
    /// that asked for it (HandleResult); the screen is unloaded afterwards.
    /// </summary>
    public abstract class WatchVideoAdCommand : ICommandAsync
    {
        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        protected readonly string VideoId;

        protected WatchVideoAdCommand(string videoId)
        {
            VideoId = videoId;
        }

        public IEnumerator Execute()
        {
            return SceneLoader.Load<VideoAdsController>(typeof(VideoAdsRoot))
                .ContinueWith(controller => controller.ShowAd(GetAdUnitId(), GetTrackingData()))
                .ContinueWith(result =>
                {
                    HandleResult(result);
                    SceneLoader.Unload(typeof(VideoAdsRoot));
                });
        }

        protected abstract string GetAdUnitId();

        protected abstract Dictionary<string, object> GetTrackingData();

        protected abstract void HandleResult(VideoAdResult result);
    }
}
