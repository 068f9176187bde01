/*
 * Read-only description of one bundle: name, URL, Unity Hash128, CRC, size and variant.
 */
using UnityEngine;

namespace Alsanor.Services.AssetBundleManager {
	public interface IBundleInfo {
		string Name { get; }
		string Url { get; }
		Hash128 Hash128 { get; }
		uint CRC { get; }
		uint Size { get; }
		string Variant { get; }
	}
}
