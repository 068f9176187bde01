/*
 * Wraps TipShopState for changes. Init seeds a zero energy-per-drink from the cafe drink template,
 * so CafeConfigService must be injected first. Purchases are recorded only for buy-once items, and
 * duplicates are skipped with a warning.
 */
using System;
using System.Linq;
using Log = NLog.Log;

namespace Alsanor.Adv5.Services
{
    public class TipShopStateService
	{
		private readonly NLog.Log Log = NLog.Log.Logger<TipShopStateService>();

		public TipShopStateService()
		{
		}

		[Inject]
		public CafeConfigService CafeConfigService { private get; set; }

		public TipShopState State { get; private set; }

		public void Init(TipShopState state)
		{
			State = state;
			if (State.EnergyPerDrink == 0)
			{
				State.EnergyPerDrink = CafeConfigService.GetDrinkRewardTemplate().Amount;
			}
		}

		public void AddTipShopItem(TipShopItemConfig shopItemConfig)
		{
			if (!shopItemConfig.CanBeBoughtOnce)
			{
				return;
			}

			if (State.PurchasedItems.Contains(shopItemConfig.Id))
			{
				Log.Warn("Heart shop item '{0}' already purchased!", shopItemConfig.Id);
				return;
			}

			State.PurchasedItems.Add(shopItemConfig.Id);
		}

		public void UpgradeEnergyPerDrink(int value)
		{
			State.EnergyPerDrink += value;
		}
	}
}
