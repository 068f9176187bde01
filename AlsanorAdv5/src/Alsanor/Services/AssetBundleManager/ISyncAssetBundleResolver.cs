/*
 * Blocking counterpart of IAssetBundleResolver: answers come back directly, TryResolve uses the
 * bool-plus-out pattern, and only the single-URL lookup is offered.
 */
using System.Collections.Generic;

namespace Alsanor.Services.AssetBundleManager {
	public interface ISyncAssetBundleResolver {
		bool Contains( string bundleName );
		IList<string> GetDependencies( string bundleName );
		IBundleInfo Resolve( string bundleName );
		bool TryResolve( string bundleName, out IBundleInfo bundleInfo );
		string GetUrlForAsset( IBundleInfo bundleInfo, bool cached );
	}
}
