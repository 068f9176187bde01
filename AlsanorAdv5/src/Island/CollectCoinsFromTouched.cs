using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	/*
	 *  Reacts on touching items to be collected when the selected IsoItem is not the one with touchable coins
	 */
	public class CollectCoinsFromTouched : IIsoItemSelection
	{
		[Inject]
		public InjectionFactory InjectionFactory { get; set; }

		[Inject]
		public SelectedIsoItemProvider SelectedIsoItemProvider { get; set; }

		[Inject]
		public IScheduler Scheduler { get; set; }

		/// <summary>
		/// Responds only to a building other than the selected one, and only once it has generated
		/// enough coins as of the scheduler's current time.
		/// </summary>
		public bool DoesRespond (IsoItemState isoItem)
		{
			return isoItem != null
				&& isoItem.Config.Category == IsoItemCategory.Building
				&& isoItem != SelectedIsoItemProvider.SelectedIsoItem
				&& isoItem.HasGeneratedEnoughCoins(Scheduler.UtcNow);
		}

		public void Respond (IsoItemState isoItem)
		{
			// Coins are collected before the selection is cleared.
			InjectionFactory.Create<CollectCoinsCommand>(isoItem).Execute();
			InjectionFactory.Create<DeselectionCommand>().Execute();
		}
	}
}
