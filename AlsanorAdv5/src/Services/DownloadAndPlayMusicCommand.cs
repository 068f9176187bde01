/*
 * Plays one music track as an injectable command. Execute builds a bundle path and an asset path
 * from the music name and starts a coroutine that loads the AudioClip through AssetBundleService.
 * The load callback then hands the clip to AudioService.PlayMusic with the stored looping flag.
 * The caller gets the coroutine's Future to wait on. Both injected services must be set before
 * Execute, because they are dereferenced without null checks.
 */
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;
using NLog;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
	public class DownloadAndPlayMusicCommand : Core.IResultCommand<Future<object>>
	{
		readonly Log Log = NLog.Log.Logger<DownloadAndPlayMusicCommand>();

		readonly string musicName;
		readonly DownloadMonitor downloadMonitor;
		readonly bool isLooping;

		[Inject] public AssetBundleService AssetBundleService { private get; set; }
		[Inject] public AudioService AudioService { private get; set; }

		/// <summary>
		/// isLooping defaults to true, so a command built with only a name plays its track on loop.
		/// </summary>
		public DownloadAndPlayMusicCommand(string musicName, DownloadMonitor downloadMonitor = null, bool isLooping = true)
		{
			this.musicName = musicName;
			this.downloadMonitor = downloadMonitor;
			this.isLooping = isLooping;
		}

		public Future<object> Execute()
		{
			return DownloadAndPlayFromAssetBundle();
		}

		Future<object> DownloadAndPlayFromStream()
		{
			return Coroutines.Coroutines.Start(
				AssetBundleService.GetUrlForAsset(StreamName())
					.ContinueWith(result =>
						result.HasValue ? DownloadHelper.DownloadAudioClip(result.Value, progress: OnProgress).ContinueWith(clip => { AudioService.PlayMusic(clip, isLooping); }) : Coroutines.Coroutines.Empty()
					)
					.Catch(exception => Log.Warn("Could not download audio stream: {0} - {1}", StreamName(), exception.Message))
			);
		}

		Future<object> DownloadAndPlayFromAssetBundle()
		{
			return Coroutines.Coroutines.Start(
				AssetBundleService.LoadAssetAsyncIfAvailable<AudioClip>(BundleName(), AssetName(), audioClip => { AudioService.PlayMusic(audioClip, isLooping); })
			);
		}

		void OnProgress(float progress)
		{
			// With a null monitor, progress reports do nothing; otherwise each report carries
			// musicName along with the progress value.
			if (downloadMonitor != null)
			{
				downloadMonitor.OnProgress(musicName, progress);
			}
		}

		string StreamName()
		{
			return $"music/music-{musicName}-stream";
		}

		/// <summary>
		/// For musicName "theme", BundleName gives "music/music-theme" and AssetName gives
		/// "{BundleRoot}/music/theme.wav".
		/// </summary>
		string BundleName()
		{
			return $"music/music-{musicName}";
		}

		string AssetName()
		{
			return $"{Core.AssetBundleConstants.BundleRoot}/music/{musicName}.wav";
		}
	}
}
