/*
 * Drives the island map button, showing the map notification count from IslandStateService and
 * opening the map on click. Init enables it only if the feature is available. Enabling refreshes
 * the count and replaces any earlier per-second refresh. Once the base enable or disable finishes,
 * a disabled button is disposed, which stops the schedule, and an enabled one gets a single fresh
 * click listener.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.IslandMap;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using static Alsanor.Adv5.Core.CoroutinesExtension;

namespace Alsanor.Adv5.IslandUI
{
	using Coroutines = Alsanor.Coroutines.Coroutines;
	public class IslandMapButtonViewController : NotificationIslandButtonController
	{
		private IDisposable refreshSchedule;

		[Inject]
		public IslandStateService IslandStateService { private get; set; }

		[Inject]
		public IScheduler Scheduler { private get; set; }

		public override void Refresh()
		{
			var newValue = IslandStateService.GetIslandMapNotificationCount();
			notificationController.Display(newValue, true);
		}

		public override void Init(NotificationIslandButtonView buttonView)
		{
			base.Init(buttonView);
			SetEnabled(IslandStateService.IsFeatureAvailable);
		}

	    public override Future<object> SetEnabled(bool value)
		{
			if (value && IslandStateService.IsFeatureAvailable)
			{
				Refresh();
				// Disposing the old schedule first keeps a single per-second refresh across
				// repeated enables.
				refreshSchedule.SafeDispose();
				refreshSchedule = Scheduler.ScheduleSecond(GetType().ToString(), Refresh);
			}

            return Coroutines.ContinueWith(base.SetEnabled(value).Await(), () =>
			{
				if (!value)
				{
					// Runs after the base disable completes, stopping the refresh schedule.
					Dispose();
				}
				else
				{
					// Clearing all listeners before AddListener prevents duplicate click handlers.
					view.Button.onClick.RemoveAllListeners();
					AddListener();
				}
			}).StartAndCatch();
        }

        public override void Dispose()
		{
			refreshSchedule.SafeDispose();
			base.Dispose();
		}

		protected override void OnButtonClicked()
		{
			InjectionService.Inject(new OpenIslandMapCommand("button")).Execute().StartAndCatch();
		}
	}
}
