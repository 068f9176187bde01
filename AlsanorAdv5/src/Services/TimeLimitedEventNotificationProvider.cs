/*
 * Schedules the time-limited event notification from remote config. During the preview it targets
 * the event start with the start id. While the event runs it targets the end plus
 * Config.Value.Delay minutes with the end id. Each override reads the current status from the
 * scheduler itself rather than sharing one reading.
 */
namespace Alsanor.Adv5.Services
{
	public class TimeLimitedEventNotificationProvider : RemoteConfigNotificationProvider
	{
		[Inject]
		public TimeLimitedEventStateService TimeLimitedEventStateService { private get; set; }

		[Inject]
		public Core.IScheduler Scheduler { private get; set; }
		
		protected override string GetNotificationId() {
			return TimeLimitedEventStateService.State.GetCurrentEventStatus(Scheduler) == TimeLimitedEventStatus.Preview
				? "time_limited_event.start"
				: "time_limited_event.end";
		}

		protected override bool ShouldBeScheduled()
		{
			var currentState = TimeLimitedEventStateService.State.GetCurrentEventStatus(Scheduler);
			// Needs an available event in Preview or Running whose target time is still ahead; any
			// other status schedules nothing.
			return TimeLimitedEventStateService.IsAvailable() && (currentState == TimeLimitedEventStatus.Preview || currentState == TimeLimitedEventStatus.Running) && IsScheduledInFuture(currentState);
		}
		
		private bool IsScheduledInFuture(TimeLimitedEventStatus currentState) {
			if (currentState == TimeLimitedEventStatus.Preview)
				return Scheduler.UtcNow < TimeLimitedEventStateService.State.StartTime;
			
			return Scheduler.UtcNow < TimeLimitedEventStateService.State.EndTime.AddMinutes(Config.Value.Delay);
		}

		protected override int GetTimeInSeconds() {
			if (TimeLimitedEventStateService.State.GetCurrentEventStatus(Scheduler) == TimeLimitedEventStatus.Preview) {
				var timeSpan = TimeLimitedEventStateService.State.StartTime - Scheduler.UtcNow;
				return (int)timeSpan.TotalSeconds;
			}

			// Example: an end 7200 s away with Delay 15 gives 7200 + 900 = 8100 s, the same target
			// that IsScheduledInFuture checks with AddMinutes.
			return (int)(TimeLimitedEventStateService.State.EndTime - Scheduler.UtcNow).TotalSeconds + Config.Value.Delay * 60;
		}
	}
}
