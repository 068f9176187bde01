/*
 * Data for one drink slot: its config, plus a CanBeSend flag that DrinkSelectorController sets on
 * all slots at once.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe
{
	public class DrinkSlotState
	{
		private readonly DrinkConfig drinkConfig;

		public DrinkSlotState(DrinkConfig drinkConfig)
		{
			this.drinkConfig = drinkConfig;
		}

		public DrinkConfig Config => drinkConfig;
		public bool CanBeSend { get; set; }
	}
}
