using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// The streak multiplier of a hidden-object round, from 1 up to SceneConstants.MaxMultiplier:
	/// every found item raises it by one, a tap that misses drops it back to 1, and when no item is
	/// found within the chain window it drains one step. The window is the chain bonus of the scene
	/// scoring config in milliseconds: its start value, less its penalty for every step above 1,
	/// never below its minimum. Pause stops the window, Resume starts it again.
	/// </summary>
	public class BonusBarViewController : IDisposable
	{
		private const int MinBonus = 1;

		private BonusBarView view;
		private IDisposable drainTimer;
		private bool running;

		[Inject]
		public IScheduler Scheduler { private get; set; }

		[Inject]
		public IConfigService ConfigService { private get; set; }

		[Inject]
		public HiddenObjectSession Session { private get; set; }

		public int CurrentBonus { get; private set; } = MinBonus;

		public void Init(BonusBarView view)
		{
			this.view = view;
			CurrentBonus = MinBonus;
			UpdateView();
		}

		public void Start()
		{
			CurrentBonus = MinBonus;
			running = true;
			UpdateView();
		}

		public void Pause()
		{
			running = false;
			drainTimer.SafeDispose();
			drainTimer = null;
		}

		public void Resume()
		{
			running = true;
			ScheduleDrain();
		}

		public void IncreaseBonus()
		{
			CurrentBonus = Math.Min(SceneConstants.MaxMultiplier, CurrentBonus + 1);
			ScheduleDrain();
			UpdateView();
		}

		/// <summary>
		/// A tap that missed ends the streak.
		/// </summary>
		public void ResetBonus()
		{
			drainTimer.SafeDispose();
			drainTimer = null;
			CurrentBonus = MinBonus;
			UpdateView();
		}

		public void Dispose()
		{
			Pause();
		}

		/// <summary>
		/// The chain window at the current multiplier.
		/// </summary>
		public TimeSpan GetChainWindow()
		{
			var chain = Bonus.ChainBonus;
			var milliseconds = Math.Max(chain.StartScore - chain.Penalty * (CurrentBonus - MinBonus), chain.MinimumScore);
			return TimeSpan.FromMilliseconds(milliseconds);
		}

		private void ScheduleDrain()
		{
			drainTimer.SafeDispose();
			drainTimer = null;
			if (!running || CurrentBonus <= MinBonus)
			{
				return;
			}

			drainTimer = Scheduler.Schedule(GetType().Name, OnDrain, GetChainWindow());
		}

		private void OnDrain()
		{
			CurrentBonus = Math.Max(MinBonus, CurrentBonus - 1);
			UpdateView();
			ScheduleDrain();
		}

		private void UpdateView()
		{
			if (view == null)
			{
				return;
			}

			if (view.MultiplierText != null)
			{
				view.MultiplierText.text = "x" + CurrentBonus;
			}

			if (view.ProgressBarMask != null)
			{
				view.ProgressBarMask.fillAmount = (float)(CurrentBonus - MinBonus) / (SceneConstants.MaxMultiplier - MinBonus);
			}

			if (view.MaxMultiplierParticles != null)
			{
				view.MaxMultiplierParticles.SetActive(CurrentBonus == SceneConstants.MaxMultiplier);
			}
		}

		private SceneScoringBonusConfig Bonus
		{
			get { return SceneScoring.GetBonusConfig(ConfigService.GetConfig().SceneScoring, Session.Scene.Stars); }
		}
	}
}
