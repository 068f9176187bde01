/*
 * Maps a manifest name to its IManifestInfo synchronously.
 */
namespace Alsanor.Services.AssetBundleManager {
	public interface IManifestResolver {
		IManifestInfo Resolve ( string manifestName );
	}
}
