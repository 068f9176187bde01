using System;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// The score of a hidden-object round, from the scene scoring config: every found item scores
	/// its difficulty's item score times the bonus bar's multiplier, and the end of the round adds
	/// the time, hint and accuracy bonuses of the star level being played (each starts at its start
	/// value, loses its penalty per penalty interval, hint or missed tap, and never drops below its
	/// minimum). The clock runs from Start to Finish, without the time spent paused.
	/// </summary>
	public class SceneScoring
	{
		/// <summary>
		/// The round pays a coin for every so many points.
		/// </summary>
		public const int PointsPerCoin = 100;

		private int baseScore;
		private float startedAt;
		private float playedBeforePause;

		[Inject]
		public IConfigService ConfigService { private get; set; }

		[Inject]
		public HiddenObjectSession Session { private get; set; }

		[Inject]
		public BonusBarViewController BonusBarViewController { private get; set; }

		/// <summary>
		/// True while the clock runs: started, not paused and not finished.
		/// </summary>
		public bool IsActive { get; private set; }

		public void Start()
		{
			baseScore = 0;
			playedBeforePause = 0;
			startedAt = Time.time;
			IsActive = true;
		}

		public void Pause()
		{
			if (!IsActive)
			{
				return;
			}

			playedBeforePause += Time.time - startedAt;
			IsActive = false;
		}

		public void Resume()
		{
			if (IsActive || Session.FinishedScene)
			{
				return;
			}

			startedAt = Time.time;
			IsActive = true;
		}

		public void Finish()
		{
			Pause();
		}

		/// <summary>
		/// Scores a found item and gives its points.
		/// </summary>
		public int ApplyScore(SceneItem item)
		{
			var hiddenObjectItem = item as HiddenObjectSceneItem;
			var itemScores = Config.ItemScores;
			var difficulty = hiddenObjectItem != null ? hiddenObjectItem.Difficulty : 1;
			var score = itemScores.Length == 0 ? 0 : itemScores[Mathf.Clamp(difficulty, 0, itemScores.Length - 1)];
			score *= BonusBarViewController.CurrentBonus;
			baseScore += score;
			return score;
		}

		public double GetNetPlaytimeInMilliseconds()
		{
			var seconds = playedBeforePause + (IsActive ? Time.time - startedAt : 0);
			return TimeSpan.FromSeconds(seconds).TotalMilliseconds;
		}

		public int GetBaseScore()
		{
			return baseScore;
		}

		public int GetTimeBonus()
		{
			var time = Bonus.TimeBonus;
			var intervals = time.PenaltyInterval > 0 ? (int)(GetNetPlaytimeInMilliseconds() / 1000 / time.PenaltyInterval) : 0;
			return Math.Max(time.StartScore - time.Penalty * intervals, time.MinimumScore);
		}

		public int GetHintBonus()
		{
			var hint = Bonus.HintBonus;
			return Math.Max(hint.StartScore - hint.Penalty * Session.HintsUsed, hint.MinimumScore);
		}

		public int GetAccuracyBonus()
		{
			var accuracy = Bonus.AccuracyBonus;
			return Math.Max(accuracy.StartScore - accuracy.Penalty * Session.MissedTouches, accuracy.MinimumScore);
		}

		/// <summary>
		/// Nothing before the first item is found; the bonuses count only for a finished round.
		/// </summary>
		public int GetTotalScore()
		{
			if (Session.ItemsFound == 0)
			{
				return 0;
			}

			var bonuses = Session.FinishedScene ? GetTimeBonus() + GetHintBonus() + GetAccuracyBonus() : 0;
			return baseScore + bonuses;
		}

		/// <summary>
		/// A coin per PointsPerCoin points, and the streak bonus for a perfect round.
		/// </summary>
		public int GetBaseCoins()
		{
			return GetTotalScore() / PointsPerCoin;
		}

		public int GetStreakBonusCoins()
		{
			return Session.EarnsPerfectBonus ? Bonus.PerfectBonus : 0;
		}

		public CostConfig TotalCoins()
		{
			return new CostConfig { CurrencyType = CurrencyType.Coins, Amount = GetBaseCoins() + GetStreakBonusCoins() };
		}

		private SceneScoringConfig Config
		{
			get { return ConfigService.GetConfig().SceneScoring; }
		}

		private SceneScoringBonusConfig Bonus
		{
			get { return GetBonusConfig(Config, Session.Scene.Stars); }
		}

		/// <summary>
		/// The bonuses of the given star level, else of the highest level below it, else of the
		/// lowest level.
		/// </summary>
		public static SceneScoringBonusConfig GetBonusConfig(SceneScoringConfig config, int stars)
		{
			var boni = config.Boni.OrderBy(bonus => bonus.Stars).ToList();
			return boni.LastOrDefault(bonus => bonus.Stars <= stars) ?? boni.First();
		}
	}
}
