/*
 * WebGL video player that either hands each call to a player that shows nothing or drives the base
 * video player. Init reads that choice from the landing page config and keeps it in
 * isVideoPlayerEnabled, so Init must run before Play and Hide. When enabled, Init starts two
 * loops: one calls FocusOnWindow every tenth of a second, and the other gives up after two
 * seconds. It then creates a muted player, downloads the URL and passes the new player on to the
 * four-argument Init. A finished preparation, a finished video or an error disposes both loops.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Video;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;

namespace Alsanor.Adv5.Cliffhanger
{
    public class WebGLVideoPlayerService : VideoPlayerService
    {
        /// <summary>
        /// Handles to the running loops; each is disposed before it is replaced, so only one of
        /// each is kept running.
        /// </summary>
        Future<object> windowFocusLoop;
        Future<object> timeOutLoop;

        readonly IVideoPlayer fallbackPlayer;
        bool isVideoPlayerEnabled;
        
        public WebGLVideoPlayerService(VideoPlayer videoPlayerPrefab) : base(videoPlayerPrefab)
        {
            fallbackPlayer = new NullVideoPlayerService();
        }
        
        public override IEnumerator Init(string url, Action onFirstFrame, bool letterboxing)
        {
            var landingPageConfig = LandingPageUtil.LandingPageConfig();
            // Stored so that Play and Hide later take the same branch Init took.
            isVideoPlayerEnabled = landingPageConfig.IsVideoPlayerEnabled;
            Log.Debug("isVideoPlayerEnabled: {0}", isVideoPlayerEnabled);

            if (!isVideoPlayerEnabled)
            {
                return fallbackPlayer.Init(url, onFirstFrame, letterboxing);
            }

            // Earlier loops are disposed first, so calling Init again does not leave old loops
            // running.
            windowFocusLoop.SafeDispose();
            windowFocusLoop = Alsanor.Coroutines.Coroutines.Start(SetWindowFocus());
            timeOutLoop.SafeDispose();
            timeOutLoop = Alsanor.Coroutines.Coroutines.Start(TryToTimeOut());

            VideoPlayer videoPlayer = UnityEngine.Object.Instantiate(videoPlayerPrefab);
            // Audio output is set to None, so the video plays without sound.
            videoPlayer.audioOutputMode = VideoAudioOutputMode.None;

            // The downloaded text is discarded; only the download finishing decides when the
            // player is initialised.
            return DownloadHelper.DownloadText(url).ContinueWith(_ =>
            {
                return Init(videoPlayer, url, onFirstFrame, letterboxing);
            });
        }

        public override IEnumerator Play()
        {
            if (!isVideoPlayerEnabled)
            {
                return fallbackPlayer.Play();
            }

            Log.Debug("Play");

            // The timeout loop is stopped and not restarted, so the two-second timeout covers only
            // the time before Play.
            windowFocusLoop.SafeDispose();
            timeOutLoop.SafeDispose();
            windowFocusLoop = Alsanor.Coroutines.Coroutines.Start(SetWindowFocus());

            return base.Play();
        }

        public override void Hide()
        {
            if (!isVideoPlayerEnabled)
            {
                fallbackPlayer.Hide();
                return;
            }

            Log.Debug("Hide");

            base.Hide();
        }

        protected override void OnPrepareCompleted(VideoPlayer source)
        {
            // Once preparation has finished, neither the focus loop nor the timeout is needed.
            windowFocusLoop.SafeDispose();
            timeOutLoop.SafeDispose();
            base.OnPrepareCompleted(source);
        }

        protected override void OnVideoCompleted(VideoPlayer source)
        {
            windowFocusLoop.SafeDispose();
            timeOutLoop.SafeDispose();
            base.OnVideoCompleted(source);
        }

        protected override void OnErrorReceived(VideoPlayer source, string errorMessage)
        {
            windowFocusLoop.SafeDispose();
            timeOutLoop.SafeDispose();
            base.OnErrorReceived(source, errorMessage);
        }
        
        IEnumerator SetWindowFocus()
        {
            while (true)
            {
                FocusOnWindow();
                yield return AwaitConstants.WaitTenthSecond;
            }
        }

        IEnumerator TryToTimeOut()
        {
            // Waits two seconds and then stops the focus loop and completes both base-class waits
            // for preparation and playback.
            return Alsanor.Coroutines.Coroutines.Empty().ContinueWith(() => AwaitConstants.WaitTwoSeconds).ContinueWith(() =>
            {
                Log.Warn("Video timed out");
                windowFocusLoop.SafeDispose();
                waitForPrepare.Complete();
                waitForComplete.Complete();
            });
        }

        static void FocusOnWindow()
        {
            
        }
    }
}
