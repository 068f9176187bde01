/*
 * Makes TipShopController refresh its list.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Cafe
{
	public class UpdateTipShopListCommand : ICommand
	{
		[Inject]
		public TipShopController TipShopController { private get; set; }

		public void Execute()
		{
			TipShopController.UpdateList();
		}
	}
}
