/*
 * Starts loading a scene and returns the IEnumerator that finishes it, and the caller runs that
 * IEnumerator. In test mode it loads the test scene additively through SceneManager. Otherwise it
 * loads the scene from an asset bundle, and on failure it offers a connection popup that can
 * retry. The steps share the sceneDownloadResult field: each load attempt first sets it to
 * Success, a caught error sets it to Failed, and a declined retry sets it to Cancelled. The final
 * check throws unless the field still reads Success.
 */
using System;
using System.Collections;
using NLog;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.ConnectionPopup;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using IEnumeratorExtension = Alsanor.Coroutines.IEnumeratorExtension;

namespace Alsanor.Adv5.Features.Shared
{
	public class SceneDownloader
	{
		private readonly Log Log = Log.Logger<SceneDownloader>();

		/// <summary>
		/// Scene loaded from the bundle on the remote path; the test path uses TestSceneId()
		/// instead.
		/// </summary>
		private readonly string sceneId;
		private DownloadResult sceneDownloadResult;

		public enum DownloadResult
		{
			Failed,
			Cancelled,
			Success
		};

		[Inject]
		public AssetBundleService AssetBundleService { get; set; }

		[Inject]
		public PopupLoader PopupLoader { get; set; }

		public SceneDownloader(string sceneId)
		{
			this.sceneId = sceneId;
		}

		public IEnumerator DownloadScene(AccumulatedDownloadMonitor downloadMonitor, string bundleName)
		{
			// Both paths return an IEnumerator, so the caller runs either one the same way.
			return TestContentUtils.IsInTestMode() ? LoadSceneLocally(TestContentUtils.TestSceneId()) : LoadSceneRemotely(downloadMonitor, bundleName);
		}

		private IEnumerator LoadSceneLocally(string sceneId)
		{
			Log.Warn("Hidden Object Scene loaded locally. Are you in test mode?");
            sceneDownloadResult = DownloadResult.Success;
            // This method is not an iterator, so LoadSceneAsync runs as soon as the method is
            // called, before the caller steps through the result.
            return Alsanor.Coroutines.Coroutines.Yield(SceneManager.LoadSceneAsync(sceneId, LoadSceneMode.Additive));
		}

		private IEnumerator LoadSceneRemotely(AccumulatedDownloadMonitor downloadMonitor, string bundleName)
		{
			// Set at call time, because this method is not an iterator, so a Catch step below can
			// flip the field to Failed.
			sceneDownloadResult = DownloadResult.Success;
			// The chain makes one load attempt and offers up to two retry popups. If the first
			// retry also throws, its Catch marks Failed again and the second popup appears.
			return Alsanor.Coroutines.Coroutines.Empty()
				.ContinueWith(() => AssetBundleService.LoadScene(bundleName, sceneId, true, downloadMonitor))
				.Catch(e => SetSceneDownloadResultFailed(e))
				.ContinueWith(() => ShowRetryPopupOrContinue(downloadMonitor, bundleName))
				.Catch(e => SetSceneDownloadResultFailed(e))
				.ContinueWith(() => ShowRetryPopupOrContinue(downloadMonitor, bundleName))
				.ContinueWith(() => FailIfSceneNotLoaded())
				.Catch(e =>
				{
					Log.Warn("failed to load scene from bundle ", bundleName);
					throw e;
				});
		}

		private IEnumerator ShowRetryPopupOrContinue(AccumulatedDownloadMonitor downloadMonitor, string bundleName)
		{
			// On Success or Cancelled nothing is shown and the chain goes straight on.
			if (sceneDownloadResult == DownloadResult.Failed)
			{
				return PopupLoader
					.ForceLoad<ConnectionPopupRoot, ConnectionPopupController>(true)
					.ContinueWith(c => c.InitAndAwaitRetry())
					.ContinueWith(
						retry =>
						{
							if (retry)
							{
								sceneDownloadResult = DownloadResult.Success;
								return AssetBundleService.LoadScene(bundleName, sceneId, true, downloadMonitor);
							}
							sceneDownloadResult = DownloadResult.Cancelled;
							return Alsanor.Coroutines.Coroutines.Empty();
						});
			}
			return Alsanor.Coroutines.Coroutines.Empty();
		}

		private IEnumerator FailIfSceneNotLoaded()
		{
			// Failed and Cancelled both throw, and the message ends with the enum name, e.g. "...
			// was not loaded: Cancelled".
			if (sceneDownloadResult != DownloadResult.Success)
			{
				throw new InvalidOperationException("Scene " + sceneId + " was not loaded: " + sceneDownloadResult);
			}
			return Alsanor.Coroutines.Coroutines.Empty();
		}

		private void SetSceneDownloadResultFailed(Exception e)
		{
			Log.Warn(e.Message);
			sceneDownloadResult = DownloadResult.Failed;
		}
	}
}
