/*
 * Three modes for the asset bundle manager: CDN, LocalServer or SimulationMode.
 */
namespace Alsanor.Services.AssetBundleManager {
	public enum AssetBundleMode {
		CDN,
		LocalServer,
		SimulationMode
	}
}
