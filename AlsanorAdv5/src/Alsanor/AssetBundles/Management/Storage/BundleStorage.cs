using System.IO;
using UnityEngine;

namespace Alsanor.AssetBundles.Management.Storage
{
	/// <summary>
	/// Where downloaded asset bundles are kept on the device: a folder under the data folder.
	/// </summary>
	public static class BundleStorage
	{
		public static string Folder
		{
			get { return Path.Combine (Application.persistentDataPath, "AssetBundles"); }
		}
	}
}
