using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Alsanor.Services.AssetBundleManager {
	/// <summary>
	/// The loaded asset bundles, by name, shared by everything that loads bundles. Clearing it unloads them
	/// (with their assets), so a restart begins without bundles in memory.
	/// </summary>
	public static class AssetBundleCache {
		private static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

		/// <summary>
		/// Keeps the loaded bundle under its name (a bundle already kept under the name is replaced).
		/// </summary>
		public static void Add( string bundleName, AssetBundle bundle ) {
			bundles[bundleName] = bundle;
		}

		public static bool TryGet( string bundleName, out AssetBundle bundle ) {
			if ( bundles.TryGetValue( bundleName, out bundle ) && bundle != null ) {
				return true;
			}
			// A bundle unloaded elsewhere is no longer cached.
			bundles.Remove( bundleName );
			bundle = null;
			return false;
		}

		/// <summary>
		/// True while any bundle is kept here or still loaded in the engine.
		/// </summary>
		public static bool HasBundles() {
			return bundles.Values.Any( bundle => bundle != null ) || AssetBundle.GetAllLoadedAssetBundles().Any();
		}

		/// <summary>
		/// Unloads every bundle, the ones kept here and any other still loaded, with their assets.
		/// </summary>
		public static void Clear() {
			foreach ( var bundle in bundles.Values.ToArray() ) {
				if ( bundle != null ) {
					bundle.Unload( true );
				}
			}
			bundles.Clear();
			AssetBundle.UnloadAllAssetBundles( true );
		}
	}
}
