using System;
using System.Collections;
using Alsanor.Adv5.Cliffhanger;
using Alsanor.Adv5.Services;
using UnityEngine.Video;

namespace Cliffhanger
{
    public static class VideoPlayerExtension
    {
        /// <summary>
        /// Prepares the video on a player that a screen holds (the video ad's), filling the screen. A
        /// video player service without players of its own (the null one) prepares it its own way.
        /// </summary>
        public static IEnumerator Init(this IVideoPlayer videoPlayer, VideoPlayer player, string url, Action onFirstFrame)
        {
            var service = videoPlayer as VideoPlayerService;
            return service != null && player != null
                ? service.Init(player, url, onFirstFrame)
                : videoPlayer.Init(url, onFirstFrame, false);
        }
    }
}
