// Stands in for the Unity engine's timeline player: keeps its time and state; while playing, its time runs on
// the game clock (Time.time) up to the duration of its asset, then it holds, loops or stops as its wrap mode says.
// No timeline tracks are evaluated; an asset that moves its director's object (the art's, SceneArt) is set to each new time.
using System;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused = 0, Playing = 1, Delayed = 2 }
    public enum DirectorWrapMode { Hold = 0, Loop = 1, None = 2 }
    public enum DirectorUpdateMode { DSPClock = 0, GameTime = 1, UnscaledGameTime = 2, Manual = 3 }

    public class PlayableAsset : ScriptableObject
    {
        public virtual double duration { get; set; }

        // Puts the director's object where the asset has it at the time.
        internal virtual void Animate(PlayableDirector director, double time) { }
    }

    public class PlayableDirector : Behaviour
    {
        double position;
        float last;
        bool playing, ticking;

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public PlayableAsset playableAsset { get; set; }
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
        public double initialTime { get; set; }
        public double duration => playableAsset != null ? playableAsset.duration : 0;
        public PlayState state => playing ? PlayState.Playing : PlayState.Paused;
        public double time { get { Advance(); return position; } set { Advance(); Seek(value); } }

        void Seek(double value)
        {
            position = value;
            playableAsset?.Animate(this, position);
        }

        public void Evaluate() => Advance();

        public void Play()
        {
            Advance();
            if (playing) return;
            playing = true;
            played?.Invoke(this);
            if (ticking || timeUpdateMode == DirectorUpdateMode.Manual) return;
            ticking = true;
            // Each frame: the time runs, and at the end of a non-looping, non-holding timeline it stops.
            Engine.pending.Add(() =>
            {
                if (this == null || !playing) { ticking = false; return true; }
                Advance();
                return !ticking;
            });
        }

        public void Pause()
        {
            Advance();
            if (!playing) return;
            playing = false;
            paused?.Invoke(this);
        }

        void Advance()
        {
            float now = timeUpdateMode == DirectorUpdateMode.UnscaledGameTime ? Time.unscaledTime : Time.time;
            float dt = now - last;
            last = now;
            if (!playing || dt <= 0f || timeUpdateMode == DirectorUpdateMode.Manual) return;
            double d = duration;
            if (position + dt < d) { Seek(position + dt); return; }
            switch (extrapolationMode)
            {
                case DirectorWrapMode.Loop: Seek(d > 0 ? (position + dt) % d : 0); break;
                case DirectorWrapMode.Hold: Seek(d); break;
                default:
                    playing = false; ticking = false; Seek(initialTime);
                    stopped?.Invoke(this);
                    break;
            }
        }
    }
}
