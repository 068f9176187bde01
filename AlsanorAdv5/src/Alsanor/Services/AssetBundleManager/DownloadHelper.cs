using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Alsanor.Coroutines;

namespace Alsanor.Services.AssetBundleManager {
	/// <summary>
	/// Plain downloads by URL (texts such as configs, and audio streams), as routines whose result
	/// is the content. A failed request ends the routine with an exception naming the URL.
	/// UseCRC and UseTimeouts are switched at start from the feature switches.
	/// </summary>
	public static class DownloadHelper {
		/// <summary>
		/// Seconds a request may take when timeouts are on and the caller gives none.
		/// </summary>
		public const int DefaultTimeout = 30;

		/// <summary>
		/// Whether downloaded asset bundles are checked against the CRC of their manifest entry.
		/// </summary>
		public static bool UseCRC { get; set; }

		/// <summary>
		/// Whether requests give up after their timeout; off, they wait as long as the connection
		/// lasts.
		/// </summary>
		public static bool UseTimeouts { get; set; }

		public static IEnumerator<string> DownloadText (string url, Action<float> progress = null, int timeout = 0) {
			var request = UnityWebRequest.Get (url);
			return Download (request, url, progress, timeout, () => request.downloadHandler.text);
		}

		public static IEnumerator<AudioClip> DownloadAudioClip (string url, AudioType audioType = AudioType.UNKNOWN, Action<float> progress = null, int timeout = 0) {
			var request = UnityWebRequestMultimedia.GetAudioClip (url, audioType);
			return Download (request, url, progress, timeout, () => DownloadHandlerAudioClip.GetContent (request));
		}

		/// <summary>
		/// The timeout the request gets: none while timeouts are off, else the given one or the
		/// default.
		/// </summary>
		public static int EffectiveTimeout (int timeout) {
			if (!UseTimeouts) {
				return 0;
			}
			return timeout > 0 ? timeout : DefaultTimeout;
		}

		private static IEnumerator<T> Download<T> (UnityWebRequest request, string url, Action<float> progress, int timeout, Func<T> content) {
			request.timeout = EffectiveTimeout (timeout);
			return Send (request, progress).ContinueWith (() => {
				try {
					if (request.isNetworkError || request.isHttpError) {
						throw new Exception (string.Format ("Download of {0} failed: {1}", url, request.error));
					}
					return content ();
				} finally {
					request.Dispose ();
				}
			});
		}

		private static IEnumerator Send (UnityWebRequest request, Action<float> progress) {
			var operation = request.SendWebRequest ();
			while (!operation.isDone) {
				if (progress != null) {
					progress (request.downloadProgress);
				}
				yield return null;
			}
			if (progress != null) {
				progress (1f);
			}
		}
	}
}
