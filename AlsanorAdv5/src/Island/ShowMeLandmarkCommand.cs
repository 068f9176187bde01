/*
 * Shows a newly unlocked landmark and does nothing when there is none. Otherwise it runs a
 * coroutine chain that focuses on the landmark, waits one second, and then loads the landmark
 * popup for that item.
 */
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Landmark;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
	public class ShowMeLandmarkCommand : ShowMeIsoItemCommand
	{
		[Inject] public PopupLoader PopupLoader { protected get; set; }
		
		public override void Execute()
		{
			var landmarkInProgress = IsoItemStateService.GetNewUnlockedLandmark();
			if (landmarkInProgress.HasNothing)
			{
				return;
			}
			
			// The chain starts from an empty coroutine, so the focus runs as the first step inside
			// the started chain.
			Coroutines.Coroutines.ContinueWith(
					Coroutines.Coroutines.ContinueWith(
						Coroutines.Coroutines.ContinueWith(Coroutines.Coroutines.Empty(), () =>
						{
							FocusOnItem(landmarkInProgress.Value);
						}), () => AwaitConstants.WaitOneSecond),
					() => ShowLandmarkPopup(landmarkInProgress.Value))
				.StartAndCatch();
		}

		private IEnumerator ShowLandmarkPopup(IsoItemState isoItemState)
		{
			return PopupLoader.Load<LandmarkPopupRoot, LandmarkPopupController>(true,
				(controller) => controller.Init(isoItemState, null));
		}
	}
}
