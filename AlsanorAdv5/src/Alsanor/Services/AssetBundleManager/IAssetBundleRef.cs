/*
 * Disposable handle around one Unity AssetBundle that tracks its load state. MarkLoading and
 * MarkLoadingFailed move it between states, and the optional exception passed on failure is
 * exposed as FailedReason. PrepareToRetryFailedDownload serves a retry after a failure.
 */
using System;
using UnityEngine;

namespace Alsanor.Services.AssetBundleManager {
	public interface IAssetBundleRef : IDisposable {
		AssetBundle AssetBundle { get; }
		bool NeedsLoading { get; }
		bool IsLoaded { get; }
		bool IsLoading { get; }
		bool HasLoadingFailed { get; }
		Exception FailedReason { get; }
		IBundleInfo BundleInfo { get; }
		string BundleURI { get; }
		void MarkLoadingFailed( Exception e = null );
		void MarkLoading();
		void PrepareToRetryFailedDownload();
	}
}
