using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// Scene controller for the photobook tutorial's window.
	/// </summary>
	public class FunnelPhotobookController : SceneController<FunnelPhotobookController, PhotobookTutorialRoot>
	{
	}
}
