using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Plays the music and the sound effects on two audio sources of one object that lives across
    /// scenes. The volumes are the player's settings (kept in the PlayerPrefs, like SettingsState
    /// keeps them); a volume of 0 mutes its source. Sound effects play the clips that the
    /// AudioRegistry gave for their ids; an id without a clip plays nothing.
    /// </summary>
    public class AudioService : IDisposable
    {
        private readonly NLog.Log Log = NLog.Log.Logger<AudioService>();
        private readonly Dictionary<AudioId, AudioClip> sfxClips = new Dictionary<AudioId, AudioClip>();

        private GameObject audioObject;
        private AudioSource musicSource;
        private AudioSource sfxSource;

        public float MusicVolume
        {
            get { return PlayerPrefs.GetFloat(PlayerPrefsConstants.MusicVolume, 1.0f); }
        }

        public float SFXVolume
        {
            get { return PlayerPrefs.GetFloat(PlayerPrefsConstants.SfxVolume, 1.0f); }
        }

        public bool IsMusicMuted
        {
            get { return MusicVolume <= 0f; }
        }

        public bool IsSFXMuted
        {
            get { return SFXVolume <= 0f; }
        }

        /// <summary>
        /// The sound effect played last, null before the first.
        /// </summary>
        public AudioId? LastSFX { get; private set; }

        public void Init()
        {
            if (audioObject == null)
            {
                audioObject = new GameObject("AudioService");
                UnityEngine.Object.DontDestroyOnLoad(audioObject);
                musicSource = audioObject.AddComponent<AudioSource>();
                musicSource.playOnAwake = false;
                sfxSource = audioObject.AddComponent<AudioSource>();
                sfxSource.playOnAwake = false;
            }

            ApplyVolumes();
        }

        public void RegisterSFX(AudioId id, AudioClip clip)
        {
            sfxClips[id] = clip;
        }

        public void SetMusicVolume(float volume)
        {
            PlayerPrefs.SetFloat(PlayerPrefsConstants.MusicVolume, Mathf.Clamp01(volume));
            PlayerPrefs.Save();
            ApplyVolumes();
        }

        public void SetSfxVolume(float volume)
        {
            PlayerPrefs.SetFloat(PlayerPrefsConstants.SfxVolume, Mathf.Clamp01(volume));
            PlayerPrefs.Save();
            ApplyVolumes();
        }

        public void PlaySFX(AudioId id)
        {
            LastSFX = id;
            AudioClip clip;
            if (sfxSource == null || IsSFXMuted || !sfxClips.TryGetValue(id, out clip) || clip == null)
            {
                return;
            }

            sfxSource.PlayOneShot(clip, SFXVolume);
        }

        /// <summary>
        /// Plays the music in place of the one that plays; the same clip already playing goes on.
        /// </summary>
        public void PlayMusic(AudioClip clip, bool loop)
        {
            if (musicSource == null)
            {
                Init();
            }

            if (clip == null)
            {
                Log.Warn("no music clip to play");
                return;
            }

            if (musicSource.clip == clip && musicSource.isPlaying)
            {
                musicSource.loop = loop;
                return;
            }

            musicSource.Stop();
            musicSource.clip = clip;
            musicSource.loop = loop;
            musicSource.Play();
        }

        public void StopMusic()
        {
            if (musicSource != null)
            {
                musicSource.Stop();
                musicSource.clip = null;
            }
        }

        public void PauseMusic()
        {
            if (musicSource != null)
            {
                musicSource.Pause();
            }
        }

        public void UnPauseMusic()
        {
            if (musicSource != null)
            {
                musicSource.UnPause();
            }
        }

        public void Dispose()
        {
            StopMusic();
            sfxClips.Clear();
            if (audioObject != null)
            {
                UnityEngine.Object.Destroy(audioObject);
            }

            audioObject = null;
            musicSource = null;
            sfxSource = null;
        }

        private void ApplyVolumes()
        {
            if (musicSource != null)
            {
                musicSource.volume = MusicVolume;
                musicSource.mute = IsMusicMuted;
            }

            if (sfxSource != null)
            {
                sfxSource.volume = SFXVolume;
                sfxSource.mute = IsSFXMuted;
            }
        }
    }
}
