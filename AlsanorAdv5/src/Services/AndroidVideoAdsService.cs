/*
 * Keeps its state per ad unit, because each SDK callback carries only the ad unit id and must
 * complete the right pending process. A request is stored in requests and a show in shows. A
 * callback looks up the active process for its id and completes it; a finished or missing process
 * is ignored. The rewarded set links two callbacks: the reward event marks the ad unit, and the
 * close event turns that mark into VideoEnd. Init's wait ends only through the initialised handler
 * that PreInit attaches.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Rewarded video ads through MoPub on Android. PreInit listens to the SDK's callbacks, Init
    /// starts the SDK with the game's ad units and waits until it is ready. A video is requested
    /// (RequestAdUnitProcess) and then shown (ShowAdUnitProcess); each process ends with the SDK's
    /// callback or its timeout. Only a video played to its reward is a Success. Every outcome is
    /// tracked with the data the caller set for its ad unit.
    /// </summary>
    public class AndroidVideoAdsService : IVideoAdsService
    {
        /// <summary>
        /// MoPub's value for a location that is not known.
        /// </summary>
        const double UnknownLocation = 99999.0;

        /// <summary>
        /// MoPub's error text for a request that found no ad to fill it.
        /// </summary>
        const string NoFill = "No ads found.";

        readonly NLog.Log Log = NLog.Log.Logger<AndroidVideoAdsService>();

        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject] public ITrackingService TrackingService { private get; set; }

        /// <summary>
        /// At most one process per ad unit; a new request replaces the old entry.
        /// </summary>
        readonly Dictionary<string, RequestAdUnitProcess> requests = new Dictionary<string, RequestAdUnitProcess>();
        readonly Dictionary<string, ShowAdUnitProcess> shows = new Dictionary<string, ShowAdUnitProcess>();
        readonly Dictionary<string, Dictionary<string, object>> trackingData = new Dictionary<string, Dictionary<string, object>>();
        /// <summary>
        /// Ad units whose current video has reported its reward. An ad unit is removed before each
        /// show, so an earlier reward cannot count.
        /// </summary>
        readonly HashSet<string> rewarded = new HashSet<string>();
        /// <summary>
        /// Completed by OnSdkInitialized. Init awaits it, and Request reports SdkNotInitialisedYet
        /// until it is complete.
        /// </summary>
        readonly WaitForCompletion sdkInitialised = new WaitForCompletion();

        public void PreInit()
        {
            MoPubManager.OnSdkInitializedEvent += OnSdkInitialized;
            MoPubManager.OnRewardedVideoLoadedEvent += OnLoaded;
            MoPubManager.OnRewardedVideoFailedEvent += OnFailed;
            MoPubManager.OnRewardedVideoExpiredEvent += OnExpired;
            MoPubManager.OnRewardedVideoFailedToPlayEvent += OnFailedToPlay;
            MoPubManager.OnRewardedVideoReceivedRewardEvent += OnReceivedReward;
            MoPubManager.OnRewardedVideoClosedEvent += OnClosed;
        }

        public IEnumerator Init()
        {
            var adUnitIds = new[]
            {
                VideoAdsConstants.ChallengesAdUnitId, VideoAdsConstants.EnergyDiscountAdUnitId, VideoAdsConstants.LandmarkAdUnitId
            };
            // The SDK is started with the first ad unit only, while plugins are loaded for all
            // three.
            MoPubAndroid.InitializeSdk(adUnitIds[0]);
            MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(adUnitIds);
            return sdkInitialised.Await();
        }

        public bool IsSupported()
        {
            return true;
        }

        public int GetSecondsUntilRequestTimeout(string adUnitId)
        {
            RequestAdUnitProcess request;
            // Returns 0 when the ad unit has no request or its request has finished.
            return requests.TryGetValue(adUnitId, out request) && request.IsActive ? (int) request.SecondsUntilTimeout : 0;
        }

        public IEnumerator Preload(string adUnitId)
        {
            // The result is dropped; Request has already tracked the outcome.
            return Request(adUnitId).ContinueWith(result => { });
        }

        public IEnumerator<VideoAdResult> Show(string adUnitId)
        {
            return Request(adUnitId).ContinueWith(result =>
            {
                // A request that did not fill ends here as Failure or Cancelled, without any show.
                if (result != MediationResult.RequestFilled)
                {
                    return Coroutines.Coroutines.Yield(ToVideoAdResult(result));
                }

                rewarded.Remove(adUnitId);
                var show = new ShowAdUnitProcess(adUnitId);
                shows[adUnitId] = show;
                // The show outcome is tracked first and then turned into the caller's result.
                return show.Execute().ContinueWith(shown => ToVideoAdResult(Track(adUnitId, shown)));
            });
        }

        /// <summary>
        /// A video already loaded fills at once, and a request still running is awaited.
        /// </summary>
        IEnumerator<MediationResult> Request(string adUnitId)
        {
            if (!sdkInitialised.IsComplete)
            {
                return Coroutines.Coroutines.Yield(Track(adUnitId, MediationResult.SdkNotInitialisedYet));
            }

            // A video that is already loaded fills at once, and this case is not tracked.
            if (MoPubAndroid.HasRewardedVideo(adUnitId))
            {
                return Coroutines.Coroutines.Yield(MediationResult.RequestFilled);
            }

            RequestAdUnitProcess request;
            // A second caller joins the running request instead of starting another, so both get
            // the same result.
            if (requests.TryGetValue(adUnitId, out request) && request.IsActive)
            {
                return request.Await();
            }

            var timeout = ConstantsConfigService.VideoAdConstantConfig.RequestTimeoutInSeconds;
            // The location is always sent as unknown, and the timeout comes from the video ad
            // constants config.
            request = new RequestAdUnitProcess(adUnitId, UnknownLocation, UnknownLocation, timeout);
            requests[adUnitId] = request;
            return request.Execute().ContinueWith(result => Track(adUnitId, result));
        }

        public void Cancel(string adUnitId)
        {
            // Whichever of the two processes is active for the ad unit ends as UserCancelled;
            // finished ones are left as they are.
            Complete(requests, adUnitId, MediationResult.UserCancelled);
            Complete(shows, adUnitId, MediationResult.UserCancelled);
        }

        public void SetTrackingData(string adUnitId, Dictionary<string, object> data)
        {
            trackingData[adUnitId] = data;
        }

        public void Dispose()
        {
            MoPubManager.OnSdkInitializedEvent -= OnSdkInitialized;
            MoPubManager.OnRewardedVideoLoadedEvent -= OnLoaded;
            MoPubManager.OnRewardedVideoFailedEvent -= OnFailed;
            MoPubManager.OnRewardedVideoExpiredEvent -= OnExpired;
            MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnFailedToPlay;
            MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnReceivedReward;
            MoPubManager.OnRewardedVideoClosedEvent -= OnClosed;
            requests.Clear();
            shows.Clear();
            trackingData.Clear();
            rewarded.Clear();
        }

        void OnSdkInitialized(string adUnitId)
        {
            Log.Info("MoPub initialised");
            sdkInitialised.Complete();
        }

        void OnLoaded(string adUnitId)
        {
            Complete(requests, adUnitId, MediationResult.RequestFilled);
        }

        void OnFailed(string adUnitId, string error)
        {
            Log.Info("request of {0} failed: {1}", adUnitId, error);
            // The error text is compared exactly. Any other text, including a changed wording,
            // counts as RequestFailed.
            Complete(requests, adUnitId, error == NoFill ? MediationResult.RequestNoInventory : MediationResult.RequestFailed);
        }

        void OnExpired(string adUnitId)
        {
            // Expiry ends both an active request and an active show for the ad unit.
            Complete(requests, adUnitId, MediationResult.VideoExpired);
            Complete(shows, adUnitId, MediationResult.VideoExpired);
        }

        void OnFailedToPlay(string adUnitId, string error)
        {
            Log.Info("video of {0} failed to play: {1}", adUnitId, error);
            Complete(shows, adUnitId, MediationResult.VideoFailed);
        }

        void OnReceivedReward(string adUnitId, string label, float amount)
        {
            rewarded.Add(adUnitId);
        }

        void OnClosed(string adUnitId)
        {
            // Remove reports whether a reward arrived, so a close after a reward gives VideoEnd
            // and clears the mark. A close without a reward counts as cancelled.
            Complete(shows, adUnitId, rewarded.Remove(adUnitId) ? MediationResult.VideoEnd : MediationResult.VideoEndWithoutRewardOrVideoCancelled);
        }

        static void Complete<T>(Dictionary<string, T> processes, string adUnitId, MediationResult result) where T : AdUnitProcess
        {
            T process;
            // Late or repeated callbacks, and ids with no process, do nothing, so a process is
            // completed at most once.
            if (processes.TryGetValue(adUnitId, out process) && process.IsActive)
            {
                process.Complete(result);
            }
        }

        MediationResult Track(string adUnitId, MediationResult result)
        {
            Dictionary<string, object> set;
            // A copy, so the two keys added below never change the dictionary the caller set.
            var data = trackingData.TryGetValue(adUnitId, out set) ? new Dictionary<string, object>(set) : new Dictionary<string, object>();
            data[TrackingKeys.VideoAds.UserAction] = result.TrackingValue;
            data[TrackingKeys.VideoAds.AdUnitId] = adUnitId;
            TrackingService.Track(TrackingId.VideoAds, data);
            return result;
        }

        static VideoAdResult ToVideoAdResult(MediationResult result)
        {
            if (result == MediationResult.VideoEnd)
            {
                return VideoAdResult.Success;
            }

            // Only these two count as Cancelled. No inventory, expiry, a failed play and an
            // uninitialised SDK all give Failure.
            return result == MediationResult.UserCancelled || result == MediationResult.VideoEndWithoutRewardOrVideoCancelled
                ? VideoAdResult.Cancelled
                : VideoAdResult.Failure;
        }
    }
}
