using System;
using System.Collections;
using Alsanor.Adv5.Cliffhanger;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using UnityEngine;
using UnityEngine.Video;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Plays a video (a cliffhanger) from its address on a copy of the video player prefab, or on a
    /// screen's own player (the video ad's): Init prepares it and tells when its first frame is
    /// ready, Play shows it and plays it to its end, Hide stops it and puts the player away until
    /// Play shows it again (a cliffhanger is hidden between its Init and its Play); the next Init
    /// takes a new player. A video that fails ends its waits, so the game goes on without it.
    /// </summary>
    public class VideoPlayerService : IVideoPlayer
    {
        protected readonly NLog.Log Log = NLog.Log.Logger<VideoPlayerService>();
        protected readonly VideoPlayer videoPlayerPrefab;
        protected readonly WaitForCompletion waitForPrepare = new WaitForCompletion();
        protected readonly WaitForCompletion waitForComplete = new WaitForCompletion();

        private VideoPlayer videoPlayer;
        private bool playerMade;

        public VideoPlayerService(VideoPlayer videoPlayerPrefab)
        {
            this.videoPlayerPrefab = videoPlayerPrefab;
        }

        public virtual IEnumerator Init(string url, Action onFirstFrame, bool letterboxing)
        {
            var player = videoPlayerPrefab != null
                ? UnityEngine.Object.Instantiate(videoPlayerPrefab)
                : new GameObject("VideoPlayer").AddComponent<VideoPlayer>();
            return Init(player, url, onFirstFrame, letterboxing);
        }

        /// <summary>
        /// Prepares the video on the given player (a screen's own, which stays when the next Init
        /// takes another), filling the screen.
        /// </summary>
        public IEnumerator Init(VideoPlayer player, string url, Action onFirstFrame)
        {
            var init = Init(player, url, onFirstFrame, false);
            playerMade = false;
            return init;
        }

        public virtual IEnumerator Play()
        {
            if (videoPlayer == null)
            {
                return Coroutines.Coroutines.Empty();
            }

            Log.Debug("play {0}", videoPlayer.url);
            videoPlayer.gameObject.SetActive(true);
            videoPlayer.Play();
            return waitForComplete.Await();
        }

        public virtual void Hide()
        {
            if (videoPlayer == null)
            {
                return;
            }

            videoPlayer.Stop();
            videoPlayer.gameObject.SetActive(false);
        }

        private void Release()
        {
            if (videoPlayer == null)
            {
                return;
            }

            videoPlayer.prepareCompleted -= OnPrepareCompleted;
            videoPlayer.loopPointReached -= OnVideoCompleted;
            videoPlayer.errorReceived -= OnErrorReceived;
            videoPlayer.Stop();
            if (playerMade)
            {
                UnityEngine.Object.Destroy(videoPlayer.gameObject);
            }
            videoPlayer = null;
        }

        /// <summary>
        /// Prepares the player for the url (letterboxed: the whole video inside the screen, else
        /// filling it) and calls onFirstFrame once the video is ready to show.
        /// </summary>
        protected IEnumerator Init(VideoPlayer player, string url, Action onFirstFrame, bool letterboxing)
        {
            Release();
            videoPlayer = player;
            playerMade = true;
            waitForPrepare.Reset();
            waitForComplete.Reset();

            player.playOnAwake = false;
            player.isLooping = false;
            player.aspectRatio = letterboxing ? VideoAspectRatio.FitInside : VideoAspectRatio.FitOutside;
            player.url = url;
            player.prepareCompleted += OnPrepareCompleted;
            player.loopPointReached += OnVideoCompleted;
            player.errorReceived += OnErrorReceived;
            player.Prepare();

            return waitForPrepare.Await().ContinueWith(() =>
            {
                if (onFirstFrame != null)
                {
                    onFirstFrame();
                }
            });
        }

        protected virtual void OnPrepareCompleted(VideoPlayer source)
        {
            waitForPrepare.Complete();
        }

        protected virtual void OnVideoCompleted(VideoPlayer source)
        {
            waitForComplete.Complete();
        }

        protected virtual void OnErrorReceived(VideoPlayer source, string errorMessage)
        {
            Log.Warn("video {0} failed: {1}", source.url, errorMessage);
            waitForPrepare.Complete();
            waitForComplete.Complete();
        }
    }
}
