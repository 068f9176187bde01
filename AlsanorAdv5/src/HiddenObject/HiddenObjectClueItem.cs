using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// The clue of a hidden-object scene: shown only in a round that can find the scene's next
	/// clue, and found like any other item.
	/// </summary>
	public class HiddenObjectClueItem : SceneItem
	{
	}
}
