/*
 * Runs a time-limited spot-the-difference event over a SpotTheDifferenceState. The current scene
 * is the first configured event scene not yet listed in State.Scenes. Tries and tier track
 * progress within that scene. Init must run before any other call, and Scheduler must already be
 * injected. Using the last try marks the scene done and resets tier and tries, while Reset clears
 * all progress and starts a new event window from now.
 */
using System;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.SpotTheDifference;
using Alsanor.Lambda.Data;

namespace Alsanor.Adv5.Services.SpotTheDifference
{
	public class SpotTheDifferenceStateService
	{
		public const int TiersPerScene = 12;

		public const int TriesPerScene = 15;

		[Inject]
		public SpotTheDifferenceConfigService SpotTheDifferenceConfigService
		{
			private get;
			set;
		}

		[Inject]
		public IScheduler Scheduler
		{
			private get;
			set;
		}

		public SpotTheDifferenceState State { get; private set; }

		public void Init(SpotTheDifferenceState state)
		{
			State = state;
			// Only a MaxValue LastReset is replaced with now; the state's own default, MinValue,
			// leaves IsActive false until Reset runs.
			if (State.LastReset == DateTime.MaxValue)
			{
				State.LastReset = Scheduler.UtcNow;
			}
		}

		public string GetCurrentSceneId()
		{
			return IsActive()
				? SpotTheDifferenceConfigService
				.GetEventScenes()
				.FirstOrDefault(scene => !State.Scenes.Contains(scene))
				: null;
		}

		public int GetCurrentSceneIndex()
		{
			return IsActive()
				? Seq.FindIndex(SpotTheDifferenceConfigService
				.GetEventScenes(),
				scene => !State.Scenes.Contains(scene))
				: -1;
		}

		private bool IsActive()
		{
			return (Scheduler.UtcNow - State.LastReset) <= SpotTheDifferenceConstants.EventDuration;
		}

		public int GetCurrentTier()
		{
			return State.Tier;
		}

		public void AddScenePoints(string sceneId, int score, bool sceneFinished)
		{
			State.TotalScore += score;
			if (sceneFinished && !State.Scenes.Contains(sceneId))
			{
				IncrementTier(sceneId);
			}
		}

		/// <summary>
		/// Clamp keeps Tier between 0 and TiersPerScene - 1, so finishing another scene at tier 11
		/// leaves it at 11.
		/// </summary>
		private void IncrementTier(string sceneId)
		{
			State.Tier = Mathf.Clamp(State.Tier + 1, 0, TiersPerScene - 1);
		}

		public int GetRemainingTries()
		{
			return State.Tries;
		}

		public int GetTotalScore()
		{
			return State.TotalScore;
		}

		public void UseTry()
		{
			State.Tries -= 1;
			if (State.Tries == 0)
			{
				State.Scenes.Add(GetCurrentSceneId());
				State.Tier = 0;
				State.Tries = TriesPerScene;
			}
		}

		public void Reset()
		{
			State.Scenes.Clear();
			State.Tries = TriesPerScene;
			State.Tier = 0;
			State.TotalScore = 0;
			State.LastReset = Scheduler.UtcNow;
		}
	}
}
