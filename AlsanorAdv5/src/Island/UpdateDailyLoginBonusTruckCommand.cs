/*
 * Shows or hides the truck item's view depending on whether the daily login bonus feature is
 * enabled in its AbState. The truck is found by the item id "truck", and nothing changes when no
 * view controller is returned for it.
 */
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class UpdateDailyLoginBonusTruckCommand : ICommand
	{
		[Inject]
		public DailyLoginBonusStateService DailyLoginBonusStateService { private get; set; }

		[Inject]
		public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

		[Inject]
		public IsoItemStateService IsoItemStateService { private get; set; }
        

		public void Execute()
		{ 
			var isTruckAvailable = IsTruckAvailable();
			SetTruckActive(isTruckAvailable);
		}

		private bool IsTruckAvailable()
		{
			return DailyLoginBonusStateService.State.AbState.FeatureEnabled;
		}
		
		private void SetTruckActive(bool isTruckAvailable)
		{
			// Matches on the state's Id, not on the config id that the show-me commands use.
			var isoItemState = IsoItemStateService.CurrentIsoItems.FirstOrDefault(item => item.Id == "truck");
			var controller = IsoItemViewControllerService.GetViewController(isoItemState);

			if (controller != null)
			{
				controller.View.gameObject.SetActive(isTruckAvailable);
			}
		}
	}
} 
