/*
 * Decides whether to start the landmark unlock camera pan, and starts it. CanTrigger saves the
 * newly unlocked landmark in a field, and Trigger passes that field to the command, so CanTrigger
 * must run first.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Landmark;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Shared
{
	public class UnlockLandmarkTrigger : IFeatureTrigger
	{
		private IsoItemState unlockedLandmark;

		public UnlockLandmarkTrigger()
		{
		}

		[Inject] 
		public IsoItemStateService IsoItemStateService { private get; set; }

		[Inject]
		public InjectionService InjectionService { private get; set; }

		public bool CanTrigger()
		{
			var result = IsoItemStateService.GetNewUnlockedLandmark();

			if (!result.HasValue)
			{
				return false;
			}

			// The field is stored even when the checks below fail.
			unlockedLandmark = result.Value;
			// Only a landmark that is still untouched passes: level 1, with zero bar progress and
			// zero dot progress.
			return unlockedLandmark.Level == 1 &&
				unlockedLandmark.LevelBarProgress == 0 && unlockedLandmark.LevelDotProgress == 0;
		}

		public void Trigger()
		{
			InjectionService.Inject(new LandmarkUnlockPanCommand(unlockedLandmark)).Execute();
		}
	}
}
