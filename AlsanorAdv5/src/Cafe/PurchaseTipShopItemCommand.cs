/*
 * Buys one tip shop item and returns whether the purchase happened. Execute returns false if the
 * item is once-only and already owned, if the cost cannot be paid, or if the player has too few
 * total stars. Otherwise it sends purchase and income tracking events. It then, inside a single
 * GameStateService.Save, records the item, removes the currency and claims the reward.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe
{
	public class PurchaseTipShopItemCommand : IResultCommand<bool>
	{
		private readonly TipShopItemConfig itemConfig;
		private readonly RewardController rewardController;

		public PurchaseTipShopItemCommand(TipShopItemConfig config, RewardController reward)
		{
			itemConfig = config;
			rewardController = reward;
		}
		
		[Inject]
		public TipShopStateService TipShopStateService { private get; set; }
		[Inject]
		public CurrencyStateService CurrencyStateService { private get; set; }
		[Inject]
		public IGameStateService GameStateService { private get; set; }
		[Inject]
		public SceneStateService SceneStateService { private get; set; }
		[Inject]
		public ITrackingService TrackingService { private get; set; }

		public bool Execute()
		{
			// The && binds tighter than ||, so the first test is "already owned and once-only"; a
			// repeatable item passes even when owned. Example: a requirement of 12 stars with 10
			// stars returns false.
			if (TipShopStateService.State.PurchasedItems.Contains(itemConfig.Id) && itemConfig.CanBeBoughtOnce ||
				!CurrencyStateService.CanBuy(itemConfig.Cost) ||
				SceneStateService.TotalStars < itemConfig.StarsRequirement)
			{
				return false;
			}
			
			// Both events are sent before the state change is saved.
			TrackPurchase();
			TrackIncome();
			
			GameStateService.Save(() =>
			{
				TipShopStateService.AddTipShopItem(itemConfig);
				CurrencyStateService.RemoveCurrency(itemConfig.Cost);
				rewardController.Claim();
			});

			return true;
		}

		private void TrackPurchase()
		{
			Dictionary<string, object> eventData = new Dictionary<string, object>();
			eventData.SafeAdd("source", "cafe");
			eventData.SafeAdd("stype", "tip_shop");
			eventData.SafeAdd("currency", itemConfig.Cost.CurrencyType.ToString().ToLower());
			eventData.SafeAdd("qty", itemConfig.Cost.Amount);
			eventData.SafeAdd("itemid", itemConfig.RewardConfig.Type.ToString().ToLower());
			eventData.SafeAdd("stype2", itemConfig.RewardConfig.Id);

			TrackingService.Track("purchase", eventData);
		}

		private void TrackIncome()
		{
			// The income event starts from the reward controller's default parameters and adds the
			// shop type.
			Dictionary<string, object> data = rewardController.DefaultTrackingParameters();
			data.Add("stype", "tip_shop");
			
			TrackingService.Track("income", data);
		}
	}
}
