using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// The end-of-round screen: the score tally, the coins won, the highscore, the friends'
	/// leaderboard (a card per player, copied from the card prototype into its container), and the
	/// button back to the island.
	/// </summary>
	public class SceneHighscoreRoot : SceneRoot<SceneHighscoreRoot, SceneHighscoreController>
	{
		public HighscoreView HighscoreView;
		public RectTransform LeaderboardContainer;
		public LeaderboardCardView LeaderboardCardPrototype;
		public Button IslandButton;
		public PointerListener TouchBlocker;
	}
}
