// Stands in for the Unity engine's AudioSource: keeps its settings and play state; a clip "plays" for its
// length on the unscaled game clock (audio ignores Time.timeScale), nothing is heard.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float position, last;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying { get { Advance(); return playing && !paused; } }
        public float time { get { Advance(); return position; } set { Advance(); position = value; } }

        void Advance()
        {
            float now = Time.unscaledTime, dt = now - last;
            last = now;
            if (!playing || paused || dt <= 0f) return;
            position += dt * Mathf.Abs(pitch);
            float length = clip != null ? clip.length : 0f;
            if (position < length) return;
            if (loop && length > 0f) position %= length;
            else { playing = false; position = 0f; }
        }

        public void Play() { Advance(); playing = clip != null; paused = false; position = 0f; }
        public void Play(ulong delay) => Play();
        public void Stop() { Advance(); playing = false; paused = false; position = 0f; }
        public void Pause() { Advance(); paused = true; }
        public void UnPause() { Advance(); paused = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
