/*
 * Null-safe extension that detaches a download monitor's progress reporting by replacing
 * OnProgress with a handler that does nothing. A null monitor is left alone.
 */
using NLog;
using UnityEngine;
using UnityEngine.Networking;
using Alsanor;
using Alsanor.Adv5.Core;
using Alsanor.AssetBundles;
using Alsanor.AssetBundles.Management.Storage;
using Alsanor.AssetBundles.Monitoring;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;
using Log = NLog.Logger;

namespace Alsanor.Adv5.Services
{
	/// <summary>
	/// Syntactic Sugar for safe disposing of monitors
	/// </summary>
	public static class DownloadMonitorDisposableExtension
	{
		public static void SafeDispose(this DownloadMonitor monitor)
		{
			if (monitor != null)
				monitor.OnProgress = (name, usage) => { };
		}
	}
}
