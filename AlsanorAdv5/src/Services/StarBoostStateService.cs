/*
 * Manages star boosts on a StarBoostState passed to Init. It adds stock, spends one boost to start
 * a timed boost, and reports whether a boost is running and how long it has left, with all timing
 * from the injected Scheduler. Duration and multiplier come from ConstantsConfigService, and
 * unlocking depends on the latest chapter reported by SceneStateService.
 */
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
	public class StarBoostStateService
	{
		[Inject]
		public ConstantsConfigService ConstantsConfigService { private get; set; }

		[Inject]
		public SceneStateService SceneStateService { private get; set; }

		[Inject]
		public IScheduler Scheduler { private get; set; }

		private StarBoostState state;
		private readonly Log Log = Log.Logger<StarBoostStateService>();

		public float BoostMultiplier => ConstantsConfigService.StarBoostConstantsConfig.BoostMultiplier;

		public int Amount => state.Amount;

		public void Init(StarBoostState state) => this.state = state;

		public bool IsUnlocked() =>
			ConstantsConfigService.StarBoostConstantsConfig.ChapterUnlock <=
			SceneStateService.GetLatestChapterNumber();

		public void AddStarBoost(int amount = 1) => state.Amount += amount;

		public void ActivateStarBoost()
		{
			if (state.Amount <= 0)
			{
				Log.Warn("starbooster count is 0, still tried to activate!");
				return;
			}

			state.Amount -= 1;
			// Duration is in minutes. Activating while a boost is running restarts the timer from
			// now instead of adding to it.
			state.FinishedAt = Scheduler.UtcNow.AddMinutes(ConstantsConfigService.StarBoostConstantsConfig.Duration);
		}

		public bool IsRunning() => state.FinishedAt >= Scheduler.UtcNow;

		public System.DateTime FinishAt() => state.FinishedAt;

		/// <summary>
		/// Clamped at 0, so an expired boost reports zero seconds left rather than a negative
		/// number.
		/// </summary>
		public int GetTimeLeftInSeconds() => Mathf.Max(0, (int)(FinishAt() - Scheduler.UtcNow).TotalSeconds);

		public float DurationInSeconds() => ConstantsConfigService.StarBoostConstantsConfig.Duration * 60;

		public void Skip() => state.FinishedAt = Scheduler.UtcNow;
	}
}
