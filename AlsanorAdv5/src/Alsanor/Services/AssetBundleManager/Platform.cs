using UnityEngine;

namespace Alsanor.Services.AssetBundleManager {
	/// <summary>
	/// The platform name that asset bundles, manifests and per-platform settings are kept under.
	/// </summary>
	public static class Platform {
		public static string GetPlatformName() {
			return GetPlatformName( Application.platform );
		}

		/// <summary>
		/// Android, iOS and WebGL by their bundle folder names; the desktop players and editors by their family
		/// (Windows, OSX, Linux); anything else by its engine name.
		/// </summary>
		public static string GetPlatformName( RuntimePlatform platform ) {
			switch ( platform ) {
				case RuntimePlatform.Android:
					return "Android";
				case RuntimePlatform.IPhonePlayer:
					return "iOS";
				case RuntimePlatform.WebGLPlayer:
					return "WebGL";
				case RuntimePlatform.WindowsPlayer:
				case RuntimePlatform.WindowsEditor:
					return "Windows";
				case RuntimePlatform.OSXPlayer:
				case RuntimePlatform.OSXEditor:
					return "OSX";
				case RuntimePlatform.LinuxPlayer:
				case RuntimePlatform.LinuxEditor:
					return "Linux";
				default:
					return platform.ToString();
			}
		}
	}
}
