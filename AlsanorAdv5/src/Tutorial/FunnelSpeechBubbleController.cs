using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// Scene controller for the funnel's speech bubbles and their backgrounds.
	/// </summary>
	public class FunnelSpeechBubbleController : SceneController<FunnelSpeechBubbleController, FunnelSpeechBubbleRoot>
	{
	}
}
