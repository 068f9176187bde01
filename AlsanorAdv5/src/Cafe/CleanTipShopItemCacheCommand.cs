using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe
{
	/// <summary>
	/// Clean up all tip shop item ids which are no tip shop items inside cafe config service
	/// </summary>
	public class CleanTipShopItemCacheCommand : ICommand
	{
		[Inject]
		public CacheStateService CacheStateService { private get; set; }
		
		[Inject]
		public CafeConfigService CafeConfigService { private get; set; }
		[Inject]
		public IGameStateService GameStateService { private get; set; }

		public void Execute()
		{
			// The list is built before saving, so the removal inside the save does not enumerate
			// the list it mutates. Ids found in the config are kept.
			var itemsToCleanup = CacheStateService.State.UnlockedTipShopItems
				.Except(CafeConfigService.TipShopItems.Select(c => c.Id)).ToList();
			GameStateService.Save(() =>
			{
				CacheStateService.State.UnlockedTipShopItems
					.RemoveAll(id => itemsToCleanup.Contains(id));
			});
		}
	}
}
