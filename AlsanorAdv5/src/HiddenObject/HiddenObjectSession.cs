using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// One round of a hidden-object scene: the scene played, the items it asks for and which of
	/// them are found, the clue, the chests and the token hidden under items, the taps that missed
	/// and the hints used, and the round's score against the highscores it competes with.
	/// </summary>
	public class HiddenObjectSession
	{
		/// <summary>
		/// The peer that the tutorial introduces; beating his highscore is a challenge.
		/// </summary>
		public const string JackId = "jack";

		private readonly List<SceneItem> allItems = new List<SceneItem>();
		private readonly List<SceneItem> foundItems = new List<SceneItem>();
		private readonly Dictionary<string, long> peerHighscores = new Dictionary<string, long>();
		private long previousHighscore;

		[Inject]
		public ITrackingService TrackingService { private get; set; }

		[Inject]
		public StarBoostStateService StarBoostStateService { private get; set; }

		public SceneState Scene { get; private set; }

		/// <summary>
		/// True when a star boost ran as the round started; it multiplies the mastery the round
		/// earns.
		/// </summary>
		public bool StarboostActive { get; private set; }

		/// <summary>
		/// Every item the round asks for, the clue among them when this round can find it.
		/// </summary>
		public IEnumerable<SceneItem> AllItems
		{
			get { return allItems; }
		}

		public int ItemsFound
		{
			get { return foundItems.Count; }
		}

		public SceneItem ClueItem { get; private set; }

		public bool HasFoundClue
		{
			get { return ClueItem != null && foundItems.Contains(ClueItem); }
		}

		/// <summary>
		/// The id of the clue this round can find (the scene's next clue), null when it finds none.
		/// </summary>
		public string CurrentClueName { get; private set; }

		public int MissedTouches { get; private set; }

		public int HintsUsed { get; private set; }

		/// <summary>
		/// Chests hidden under items; a chest is won when its item is found.
		/// </summary>
		public Dictionary<SceneItem, ChestAndReward> ItemsWithChests { get; private set; }

		/// <summary>
		/// The item that holds the time-limited event's token and the token's reward, if any.
		/// </summary>
		public KeyValuePair<SceneItem, RewardConfig>? ItemWithToken { get; set; }

		public bool FinishedScene { get; private set; }

		public bool HasUnlockedStar { get; set; }

		public long BaseScore { get; private set; }

		public long BoosterScore { get; private set; }

		/// <summary>
		/// A perfect round finds every item without one tap that misses.
		/// </summary>
		public bool EarnsPerfectBonus
		{
			get { return allItems.Count > 0 && foundItems.Count == allItems.Count && MissedTouches == 0; }
		}

		public void Init(SceneState scene)
		{
			Scene = scene;
			StarboostActive = StarBoostStateService.IsRunning();
			previousHighscore = scene.Highscore;
			CurrentClueName = scene.WillFindClue() ? scene.Config.ClueIds[scene.Clues] : null;
			allItems.Clear();
			foundItems.Clear();
			ClueItem = null;
			ItemsWithChests = new Dictionary<SceneItem, ChestAndReward>();
			ItemWithToken = null;
			MissedTouches = 0;
			HintsUsed = 0;
			FinishedScene = false;
			HasUnlockedStar = false;
			BaseScore = 0;
			BoosterScore = 0;
		}

		/// <summary>
		/// The items the round asks for; the clue is asked for last.
		/// </summary>
		public void SetItems(IEnumerable<SceneItem> items, SceneItem clue)
		{
			allItems.Clear();
			allItems.AddRange(items);
			ClueItem = clue;
			if (clue != null)
			{
				allItems.Add(clue);
			}
		}

		public void AddChest(SceneItem item, ChestAndReward chest)
		{
			ItemsWithChests[item] = chest;
		}

		public bool IsItemToFind(SceneItem item)
		{
			return item != null && allItems.Contains(item) && !foundItems.Contains(item);
		}

		/// <summary>
		/// False for an item that is not asked for or already found.
		/// </summary>
		public bool Collect(SceneItem item)
		{
			if (!IsItemToFind(item))
			{
				return false;
			}

			foundItems.Add(item);
			return true;
		}

		public bool FoundAllItems()
		{
			return allItems.Count > 0 && foundItems.Count == allItems.Count;
		}

		public void MissedTouch()
		{
			MissedTouches++;
		}

		public void UsedHint()
		{
			HintsUsed++;
		}

		public void FinishScene()
		{
			FinishedScene = true;
		}

		public void SetBaseScore(long score)
		{
			BaseScore = score;
		}

		public void SetBoosterScore(long score)
		{
			BoosterScore = score;
		}

		/// <summary>
		/// The best scores of the peers this round competes with, by peer id.
		/// </summary>
		public void SetPeerHighscores(IDictionary<string, long> highscores)
		{
			peerHighscores.Clear();
			foreach (var pair in highscores)
			{
				peerHighscores[pair.Key] = pair.Value;
			}
		}

		public bool HasNewHighscore()
		{
			return RoundScore > previousHighscore;
		}

		/// <summary>
		/// The player's place among the peers before this round (1 for the best).
		/// </summary>
		public int GetPreviousHighScoreRank()
		{
			return RankOf(previousHighscore);
		}

		public int GetNewHighScoreRank()
		{
			return RankOf(System.Math.Max(previousHighscore, RoundScore));
		}

		public bool RankedFirst()
		{
			return peerHighscores.Count > 0 && GetNewHighScoreRank() == 1;
		}

		/// <summary>
		/// True on the round whose score first passes Jack's highscore.
		/// </summary>
		public bool HasBeatenJack()
		{
			long jack;
			return peerHighscores.TryGetValue(JackId, out jack) && previousHighscore <= jack && RoundScore > jack;
		}

		public void SendRoundEndTracking(SceneOutcome outcome)
		{
			TrackingService.Track("eor", new Dictionary<string, object>
			{
				{"lvl", Scene.Id},
				{"outcome", (int)outcome},
				{"score", RoundScore},
				{"mobj", allItems.Count},
				{"fobj", foundItems.Count},
				{"miss", MissedTouches},
				{"hints", HintsUsed},
				{"s_lvl", Scene.Stars}
			});
		}

		private long RoundScore
		{
			get { return BaseScore + BoosterScore; }
		}

		private int RankOf(long score)
		{
			return 1 + peerHighscores.Values.Count(peerScore => peerScore > score);
		}
	}
}
