/*
 * Holds the tip shop's persisted data, the purchased item ids and the energy per drink, plus
 * extension methods that filter shop configs against it. Json.NET saves the ids under "items" from
 * a plain list. The serialization callbacks keep that list in step with the GameStateList wrapper
 * that callers use.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using Debug = UnityEngine.Debug;
using System.Linq;
using Alsanor.Adv5.Core;
using System.ComponentModel;

namespace Alsanor.Adv5.Services {
	public class TipShopState {
		[DefaultValue(0)]
		[JsonProperty("epd")]
		private int energyPerDrink = 0;

		public TipShopState() 
		{
			PurchasedItems = new GameStateList<int>(purchasedItems);
		}

		[JsonProperty("items")]
		List<int> purchasedItems = new List<int>();

		[JsonIgnore]
		public GameStateList<int> PurchasedItems { get; private set; }

		/// <summary>
		/// Only the list field is serialized, so the wrapper's contents are copied back before
		/// saving. After loading, the wrapper is rebuilt over the loaded list.
		/// </summary>
		[OnSerializing]
		void OnSerializing(StreamingContext context) {
			purchasedItems = PurchasedItems.ToList();
		}

		[OnDeserialized]
		void OnDeserialized(StreamingContext context) {
			PurchasedItems = new GameStateList<int>(purchasedItems);
		}

		[JsonIgnore]
		public int EnergyPerDrink { 
			get{ return energyPerDrink; }
			set {
				Assert.InWriteMode ();
				energyPerDrink = value; 
			}
		}
	}

	public static class TipShopStateExtensions
	{
		public static List<TipShopItemConfig> FilterAvailableItems(this TipShopState state, IEnumerable<TipShopItemConfig> configs)
		{
			var lists = configs.ToList();
			var purchasedItems = new List<TipShopItemConfig>();
			var upgradeConfigs = new List<TipShopItemConfig>();
			foreach (var config in lists)
			{
				if (config.RewardConfig.Type != RewardType.Drinkupgrade && state.PurchasedItems.Contains(config.Id))
				{
					purchasedItems.Add(config);
				}

				if (config.RewardConfig.Type == RewardType.Drinkupgrade)
				{
					upgradeConfigs.Add(config);
				}
			}

			// One drink upgrade stays visible: the lowest-Id unbought one, or the last in input
			// order when all are bought. For ids 3,1,2 with 1 bought, 2 is kept; with all bought,
			// 2 is kept too. Bought non-upgrade items are also removed.
			var highestActiveUpgrade = upgradeConfigs.OrderBy(c => c.Id).FirstOrDefault(c => !state.PurchasedItems.Contains(c.Id));
			if (highestActiveUpgrade == null)
			{
				highestActiveUpgrade = upgradeConfigs.LastOrDefault();
			}

			if (highestActiveUpgrade != null)
			{
				upgradeConfigs.Remove(highestActiveUpgrade);
			}

			purchasedItems.AddRange(upgradeConfigs);

			return lists.Except(purchasedItems).ToList();
		}

		public static List<TipShopItemConfig> GetRemainingUpgrades(this TipShopState state,
			IEnumerable<TipShopItemConfig> configs)
		{
			return configs.Where(c => c.RewardConfig.Type == RewardType.Drinkupgrade
			                          && !state.PurchasedItems.Contains(c.Id)).OrderBy(c => c.Id).ToList();

		}

		public static RewardConfig GetDrinkReward(this TipShopState state, RewardConfig template)
		{
			var item = new RewardConfig();
			item.Amount = state.EnergyPerDrink;
			item.Id = template.Id;
			item.Type = template.Type;

			return item;
		}

		public static IEnumerable<string> GetAvailableDrinkIdsToPurchase(this TipShopState state, IEnumerable<TipShopItemConfig> configs)
		{
			// Deferred LINQ reads PurchasedItems when the result is enumerated, not when this is
			// called.
			return configs.Where(c => c.RewardConfig.Type == RewardType.Drink && !state.PurchasedItems.Contains(c.Id))
				.Select(c => c.RewardConfig.Id.ToString());
		}
	}
}
