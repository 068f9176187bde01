using System;

namespace Alsanor.Services.AssetBundleManager {
	/// <summary>
	/// Hands the download progress of asset bundles to whoever shows it: downloads call
	/// <see cref="OnProgress"/> with the bundle's name and its progress from 0 to 1.
	/// </summary>
	public class DownloadMonitor {
		/// <summary>
		/// Called with the bundle name and its progress (0 to 1). Never null, so downloads can call it directly;
		/// listeners add themselves with +=.
		/// </summary>
		public Action<string, float> OnProgress = (bundleName, progress) => { };
	}
}
