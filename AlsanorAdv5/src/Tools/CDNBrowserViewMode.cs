/*
 * View modes of the CDN browser tool: environment, manifests or assets.
 */
namespace Alsanor.Adv5.Tools
{
	public enum CDNBrowserViewMode
	{
		Environment,
		Manifests,
		Assets 
	}
}
