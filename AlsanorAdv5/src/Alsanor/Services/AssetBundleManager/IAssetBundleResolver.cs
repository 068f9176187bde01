/*
 * Asynchronous bundle lookup: each query yields its answer through an enumerator, and TryResolve
 * wraps the bundle info in OptionalResult. The URL builders return synchronously, giving one URL
 * or several, and a flag selects the cached form.
 */
using System.Collections.Generic;
using Alsanor.Coroutines;

namespace Alsanor.Services.AssetBundleManager {
	public interface IAssetBundleResolver {
		IEnumerator<bool> Contains( string bundleName );
		IEnumerator<IList<string>> GetDependencies( string bundleName );
		IEnumerator<IBundleInfo> Resolve( string bundleName );
		IEnumerator<OptionalResult<IBundleInfo>> TryResolve( string bundleName );
		string GetUrlForAsset( IBundleInfo bundleInfo, bool cached );
		string[] GetUrlsForAsset( IBundleInfo bundleInfo, bool cached );
	}
}
