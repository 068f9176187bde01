/*
 * Video player that shows nothing. Init waits one frame and then calls onFirstFrame so callers
 * still move on, Play waits one frame, and Hide does nothing.
 */
using System;
using System.Collections;

namespace Alsanor.Adv5.Cliffhanger
{
    public class NullVideoPlayerService : IVideoPlayer
    {
        public IEnumerator Init(string url, Action onFirstFrame, bool letterboxing)
        {
            yield return null;
            onFirstFrame();
        }

        public IEnumerator Play()
        {
            yield return null;
        }

        public void Hide()
        {
        }
    }
}
