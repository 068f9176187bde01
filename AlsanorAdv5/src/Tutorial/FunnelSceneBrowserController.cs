using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// Scene controller for the scene browser's walkthrough.
	/// </summary>
	public class FunnelSceneBrowserController : SceneController<FunnelSceneBrowserController, FunnelSceneBrowserRoot>
	{
	}
}
