using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// Hides a chest under one item of a hidden-object round (never under the clue): its rarity is
	/// drawn by the rarities' frequencies of the scene chest config, then the chest among those of
	/// that rarity by their frequencies. The tutorials turn picking off while they run.
	/// </summary>
	public class SceneChestPicker
	{
		private bool enabled = true;

		[Inject]
		public IConfigService ConfigService { private get; set; }

		[Inject]
		public RandomService RandomService { private get; set; }

		[Inject]
		public RewardControllerFactory RewardControllerFactory { private get; set; }

		public void Enable()
		{
			enabled = true;
		}

		public void Disable()
		{
			enabled = false;
		}

		/// <summary>
		/// The items of the round that hold a chest, with the chest and the reward it pays; empty
		/// while disabled or when the config has no chests.
		/// </summary>
		public Dictionary<SceneItem, ChestAndReward> PickChests(IEnumerable<SceneItem> items)
		{
			var picked = new Dictionary<SceneItem, ChestAndReward>();
			var candidates = items.Where(item => !(item is HiddenObjectClueItem)).ToList();
			var config = ConfigService.GetConfig().SceneChest;
			if (!enabled || candidates.Count == 0 || config == null)
			{
				return picked;
			}

			var rarity = Draw(config.RarityDropTables, table => table.RawFrequency);
			var chests = config.Chests.Where(chest => rarity == null || chest.Rarity == rarity.Rarity).ToList();
			var chestConfig = Draw(chests, chest => chest.RawFrequency);
			if (chestConfig == null)
			{
				return picked;
			}

			var item = candidates[RandomService.Next(candidates.Count)];
			picked[item] = new ChestAndReward(chestConfig, RewardControllerFactory.Create(chestConfig.Reward));
			return picked;
		}

		/// <summary>
		/// One entry drawn with the chance of its frequency among all; null when none has any.
		/// </summary>
		private T Draw<T>(IEnumerable<T> entries, System.Func<T, int> frequency) where T : class
		{
			var list = entries.Where(entry => frequency(entry) > 0).ToList();
			var total = list.Sum(frequency);
			if (total <= 0)
			{
				return null;
			}

			var roll = RandomService.Next(total);
			foreach (var entry in list)
			{
				roll -= frequency(entry);
				if (roll < 0)
				{
					return entry;
				}
			}

			return null;
		}
	}
}
