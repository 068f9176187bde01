using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// An item of a hidden-object scene that the player can be asked to find. Difficulty (1 and
	/// up) picks which items a round asks for and what finding one scores.
	/// </summary>
	public class HiddenObjectSceneItem : SceneItem
	{
		public int Difficulty = 1;
	}
}
