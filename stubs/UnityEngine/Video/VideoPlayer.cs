// Stands in for the Unity engine's video player: keeps its settings; a video "plays" for its clip's length
// on the game clock (Time.time) and then raises loopPointReached; with no known length it ends on the next frame.
// Nothing is decoded or shown: Prepare succeeds on the next frame when a clip or URL is set, else errorReceived is raised.
namespace UnityEngine.Video
{
    public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2, APIOnly = 3 }
    public enum VideoSource { VideoClip = 0, Url = 1 }
    public enum VideoAspectRatio { NoScaling = 0, FitVertically = 1, FitHorizontally = 2, FitInside = 3, FitOutside = 4, Stretch = 5 }

    public class VideoClip : Object
    {
        public double length { get; set; }
        public double frameRate { get; set; } = 30;
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public event EventHandler started;
        public event ErrorEventHandler errorReceived;
        public event FrameReadyEventHandler frameReady;

        bool playing, paused, preparing, ticking;
        double position;
        float last;

        public VideoSource source { get; set; }
        public VideoClip clip { get => videoClip; set { videoClip = value; source = VideoSource.VideoClip; isPrepared = false; } }
        public string url { get => videoUrl; set { videoUrl = value; source = VideoSource.Url; isPrepared = false; } }
        VideoClip videoClip;
        string videoUrl;

        public bool isPrepared { get; private set; }
        public bool isLooping { get; set; }
        /// <summary>
        /// This value is only stored. Unlike Unity, the player never starts by itself when it is
        /// enabled, and Play must be called.
        /// </summary>
        public bool playOnAwake { get; set; } = true;
        public bool sendFrameReadyEvents { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.AudioSource;
        public VideoAspectRatio aspectRatio { get; set; } = VideoAspectRatio.FitVertically;
        public double length => source == VideoSource.VideoClip && clip != null ? clip.length : 0;
        public double time { get => position; set => position = value; }
        public long frame => (long)(position * (clip != null ? clip.frameRate : 30));

        bool HasSource => source == VideoSource.VideoClip ? clip != null : !string.IsNullOrEmpty(url);

        public void Prepare()
        {
            if (isPrepared || preparing) return;
            preparing = true;
            Engine.pending.Add(() =>
            {
                preparing = false;
                if (this == null) return true;
                if (!HasSource) { errorReceived?.Invoke(this, "VideoPlayer cannot play: no clip or URL set"); return true; }
                isPrepared = true;
                prepareCompleted?.Invoke(this);
                return true;
            });
        }

        public void Play()
        {
            // Unity's VideoPlayer has Pause(), but this one has none. So paused is only ever set
            // to false, and this early return and the paused check in the tick never take effect.
            if (paused) { paused = false; return; }
            if (playing) return;
            Prepare();
            playing = true;
            position = 0;
            last = Time.time;
            bool first = true;
            if (ticking) return;
            ticking = true;
            // Each frame: once prepared, time runs; at the end the loop point is reached.
            Engine.pending.Add(() =>
            {
                if (this == null || !playing) { ticking = false; return true; }
                if (!isPrepared)
                {
                    last = Time.time;
                    if (preparing) return false;
                    playing = false; ticking = false;
                    return true;
                }
                if (first)
                {
                    first = false;
                    started?.Invoke(this);
                    // Unity raises frameReady for every new frame while sendFrameReadyEvents is
                    // set. Here it is raised once, with frame 0, on the first prepared tick.
                    if (sendFrameReadyEvents) frameReady?.Invoke(this, 0);
                }
                float now = Time.time;
                if (!paused) position += (now - last) * playbackSpeed;
                last = now;
                if (position < length) return false;
                loopPointReached?.Invoke(this);
                if (isLooping && length > 0) { position %= length; return false; }
                playing = false;
                position = 0;
                ticking = false;
                return true;
            });
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            position = 0;
            isPrepared = false;
        }
    }
}
