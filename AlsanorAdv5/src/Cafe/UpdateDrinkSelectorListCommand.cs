/*
 * Makes DrinkSelectorController rebuild its drink list from config and tip-shop state.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Cafe
{
	public class UpdateDrinkSelectorListCommand : ICommand
	{
		[Inject]
		public DrinkSelectorController DrinkSelectorController { private get; set; }

		public void Execute()
		{
			DrinkSelectorController.UpdateDrinkList();
		}
	}
}
