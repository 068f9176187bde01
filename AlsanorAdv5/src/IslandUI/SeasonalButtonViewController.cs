/*
 * Drives the seasonal event button, showing progress fill, a countdown, a completion notification,
 * and a popup on click. Init creates the HUD controller, registers it with the HUD service, and
 * starts DownloadSeasonAndRefresh. While a season runs, that method starts the timer, schedules
 * itself for season end, hides the button, downloads assets, updates the icon, refreshes, and
 * shows the button again. With no running season it hides the button and schedules itself for the
 * next season's start, so the button cycles between seasons on its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.LifeCycleSales;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using DG.Tweening;

namespace Alsanor.Adv5.IslandUI
{
	using Coroutines = Alsanor.Coroutines.Coroutines;
	public class SeasonalButtonViewController : NotificationIslandButtonController
	{
		private SeasonalButtonHudViewController hudViewController;
		/// <summary>
		/// The current hide-download-show chain; it is disposed before a new one is built and on
		/// Dispose.
		/// </summary>
		private Future<object> loadingFuture;
		
		private IDisposable scheduledRefreshAction;
		private TimerCountdownController timerController;

		[Inject] 
		public HudViewControllerService HudViewControllerService { private get; set; }

		[Inject] 
		public SeasonalStateService SeasonalStateService { private get; set; }

		[Inject] 
		public SeasonalConfigService SeasonalConfigService { private get; set; }

		[Inject] 
		public IScheduler Scheduler { private get; set; }

		[Inject] 
		public PopupLoader PopupLoader { private get; set; }

		[Inject] 
		public LocalisationService LocalisationService { private get; set; }

		private SeasonalButtonView view { get { return base.view as SeasonalButtonView; } }
		
		public void Init(SeasonalButtonView buttonView)
		{
			hudViewController = InjectionService.Inject(new SeasonalButtonHudViewController());
			// Registered under the seasonal resource type in the island HUD group before its own
			// Init runs.
			HudViewControllerService.RegisterController(ResourceType.Seasonal, hudViewController, buttonView.HudView, HudGroupType.Island);
			hudViewController.Init();

			base.Init(buttonView);
			DownloadSeasonAndRefresh().StartAndCatch();
		}

		public override void Refresh()
		{
			if (SeasonalStateService.CurrentSeason.HasValue)
			{
				SeasonalState seasonalState = SeasonalStateService.CurrentSeason.Value;
				
				UpdateProgressView(seasonalState);
				UpdateCompletionView(seasonalState);
			}
		}

		private void UpdateProgressView(SeasonalState seasonalState)
		{
			// The float cast avoids integer division: 30 of 120 gives 0.25 instead of 0, tweened
			// over 0.5 s.
			float currentProgress = seasonalState.CollectedCurrency / (float) seasonalState.Config.CurrencyNeeded;
			view.SeasonProgress.DOFillAmount(currentProgress, 0.5f);
		}

		private void UpdateCompletionView(SeasonalState seasonalState)
		{
			bool seasonCompleted = seasonalState.IsComplete();
			bool hasReward = seasonalState.HasReward();

			// The notification shows only for a complete season without a reward; every other
			// state hides it.
			if (seasonCompleted && !hasReward)
			{
				notificationController.DisplayNotification(true);
			}
			else
			{
				notificationController.Hide(true);
			}

			hudViewController.UpdateRewardState(hasReward);
		}

		protected override void OnButtonClicked()
		{		
		    ShowSeasonalPopup();
		}

		private void ShowSeasonalPopup()
		{
			SeasonalState seasonalState = SeasonalStateService.CurrentSeason.Value;
			IEnumerator<bool> popupLoading;

			// Complete without reward opens the notification popup; otherwise the notification
			// popup opens until NotificationShown is set (default means never), then the overview.
			if (seasonalState.IsComplete() && !seasonalState.HasReward())
			{
				popupLoading = GetNotificationPopupLoading();
			}
			else
			{
				popupLoading = seasonalState.NotificationShown == default(DateTime) 
					? GetNotificationPopupLoading() 
					: GetOverviewPopupLoading();
			}

			popupLoading.StartAndCatch();
		}

		private IEnumerator<bool> GetNotificationPopupLoading()
		{
			return PopupLoader.Load<SeasonalPopupRoot, SeasonalPopupController>(
					controller => controller.InitWithNotification(view.ButtonTransform));
		}

		private IEnumerator<bool> GetOverviewPopupLoading()
		{
			return PopupLoader.Load<SeasonalPopupRoot, SeasonalPopupController>(
					controller => controller.InitWithOverview(view.ButtonTransform));
		}

		private IEnumerator DownloadSeasonAndRefresh()
		{
			// Clears the old timer and wake-up schedule so each run replaces them.
			DisposeScheduledActions();

            if (SeasonalStateService.CurrentSeason.HasValue && !SeasonalStateService.HasEnded())
			{
				ScheduleTimerUpdate();
				ScheduleRefreshAction(SeasonalStateService.GetTimeLeft());
				view.SeasonProgress.color = SeasonalStateService.CurrentSeason.Value.Config.ProgressColorAsHex.ToColor();
				loadingFuture.SafeDispose();

				// Chain order: await hide, run the asset download command, set the icon, Refresh,
				// then await show.
				loadingFuture = Coroutines.ContinueWith(
						Coroutines.ContinueWith(Coroutines.ContinueWith(Coroutines.ContinueWith(
								SetEnabled(false).Await(), () => InjectionService.Inject(new DownloadSeasonalAssetsCommand()).Execute()),
								() => hudViewController.UpdateSeasonalIcon()),
						() => Refresh()),
						() => SetEnabled(true).Await())
						.StartAndCatch();
				// Init starts this enumerator; the chain itself is already running.
				return loadingFuture.Await();
			}

			loadingFuture.SafeDispose();

            SetEnabled(false);

			// When no season is running, the next config's start time decides when to check again.
			var seasonConfigOptional = SeasonalConfigService.GetNextConfig(Scheduler.UtcNow);
			if (seasonConfigOptional.HasValue)
			{
				ScheduleRefreshAction(seasonConfigOptional.Value.GetTimeTillStart(Scheduler.UtcNow));
			}

			return Coroutines.Empty();
		}

		private void DisposeScheduledActions()
		{
			timerController.SafeDispose();
			scheduledRefreshAction.SafeDispose();
		}
		
		private void ScheduleRefreshAction(TimeSpan timeSpan)
		{
			// One-shot wake-up after the given span; a new run reschedules.
			scheduledRefreshAction = Scheduler.Schedule(GetType().ToString(), 
				() =>
				{
					// DownloadSeasonAndRefresh has no yield, so its body, which starts its own
					// chain, runs on this call.
					DownloadSeasonAndRefresh();
				}, timeSpan);
		}

		private void ScheduleTimerUpdate()
		{
			DateTime endTime = SeasonalStateService.GetSeasonEnd();
			
			if (timerController == null)
			{
				// A zero time span, localized, is passed along with an empty string; the timer is
				// created once and retargeted later.
				timerController = InjectionService.Inject(new TimerCountdownController(view.TimerText, endTime, 
					LocalisationService.GetShortLocalizedTimeSpan( TimeSpan.Zero), string.Empty));
				timerController.Init();
			}
			else
			{
				timerController.ChangeEndTime(endTime);
			}
		}

		public override void Dispose()
		{
			DisposeScheduledActions();
			// Nulled so the next ScheduleTimerUpdate creates a fresh timer instead of retargeting
			// a disposed one.
			timerController = null;
			loadingFuture.SafeDispose();

			base.Dispose();
		}
	}
}
