using System.IO;
using UnityEngine;

namespace Alsanor.AssetBundles.Management.Storage
{
	/// <summary>
	/// Where downloaded asset bundles are kept on the device: one file per bundle and version under the data folder.
	/// </summary>
	public static class BundleStorage
	{
		public static string Folder
		{
			get { return Path.Combine (Application.persistentDataPath, "AssetBundles"); }
		}

		/// <summary>
		/// The file of the bundle in the given version (its hash).
		/// </summary>
		public static string GetPath (string bundleName, string hash)
		{
			return Path.Combine (Folder, bundleName + "_" + hash);
		}

		public static bool Contains (string bundleName, string hash)
		{
			return File.Exists (GetPath (bundleName, hash));
		}
	}
}
