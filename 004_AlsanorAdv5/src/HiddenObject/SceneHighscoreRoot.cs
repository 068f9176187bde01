using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// The end-of-round screen: the score tally, the coins won, the highscore, and the button back
	/// to the island.
	/// </summary>
	public class SceneHighscoreRoot : SceneRoot<SceneHighscoreRoot, SceneHighscoreController>
	{
		public HighscoreView HighscoreView;
		public Button IslandButton;
		public PointerListener TouchBlocker;
	}
}
