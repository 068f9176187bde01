/*
 * Focuses on the first current item, in collection order, whose upgrade can be finished at the
 * scheduler's current time. When no item qualifies, it opens the shop with default arguments
 * instead.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class ShowMeFinishIsoItemCommand : ShowMeIsoItemCommand
	{
		[Inject] public IScheduler Scheduler { private get; set; }
		
		public override void Execute()
		{
			var isosWithUpgradeInProgress = IsoItemStateService.CurrentIsoItems;
			IsoItemState itemToFocusOn = null;

			foreach (var isoItem in isosWithUpgradeInProgress)
			{
				if (isoItem.IsUpgradeReadyToBeFinished(Scheduler.UtcNow))
				{
					itemToFocusOn = isoItem;
					break;
				}
			}

			if (itemToFocusOn != null)
			{
				FocusOnItem(itemToFocusOn);
			}
			else
			{
				InjectionService.Inject<OpenShopCommand>(new OpenShopCommand()).Execute();
			}
		}
	}
}
