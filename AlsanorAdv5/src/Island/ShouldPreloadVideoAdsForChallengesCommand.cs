/*
 * Returns true when no ad is marked as preloaded and some task is either finished or has a waiting
 * due time still in the future. It sets the flag at that point, so later calls return false.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class ShouldPreloadVideoAdsForChallengesCommand : IResultCommand<bool>
	{
		[Inject] public ChallengesStateService ChallengesStateService { private get; set; }
		[Inject] public IScheduler Scheduler { private get; set; }


		public bool Execute()
		{
			if (ChallengesStateService.HasPreloadedVideoAd)
			{
				return false;
			}

			var tasks = ChallengesStateService.State.Tasks;
			foreach (var task in tasks)
			{
				var taskCanBeFinishedOrSkipped = task.IsFinished() || task.WaitingDue > Scheduler.UtcNow;
				if (taskCanBeFinishedOrSkipped)
				{
					// Set before returning, so the next call does not request the preload again.
					ChallengesStateService.HasPreloadedVideoAd = true;
					return true;
				}
			}

			return false;
		}
	}
}
