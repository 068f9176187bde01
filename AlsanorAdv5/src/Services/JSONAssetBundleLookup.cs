/*
 * Parses a JSON manifest with Unity's JsonUtility and indexes its entries by asset base name. It
 * keeps the full entry and its URL in two parallel dictionaries.
 */
using System.Collections.Generic;
using NLog;
using UnityEngine;
using UnityEngine.Networking;
using Alsanor;
using Alsanor.Adv5;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.AssetBundles;
using Alsanor.AssetBundles.Management;
using Alsanor.AssetBundles.Management.Storage;
using Alsanor.AssetBundles.Monitoring;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;
using Log = NLog.Logger;

namespace Alsanor.Adv5.Services
{
	public class JSONAssetBundleLookup {
		public readonly Dictionary<string, string> Urls = new Dictionary<string, string>();
		public readonly Dictionary<string, JSONManifestEntry> Assets = new Dictionary<string, JSONManifestEntry>();

		public JSONAssetBundleLookup(string json) {
			var list = JsonUtility.FromJson<DeserialisedList<JSONManifestEntry>>(json);
			foreach (var x in list.Items) {
				var name = x.Name.ToAssetBaseName();
				// An entry with the same base name overwrites an earlier one, so the last one in
				// the list wins in both dictionaries.
				this.Assets[name] = x;
				this.Urls[name] = x.Url;
			}
		}
	}
}
