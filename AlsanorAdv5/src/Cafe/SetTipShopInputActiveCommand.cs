/*
 * Passes the on/off value captured at construction to TipShopController.SetInputActive when
 * executed.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Cafe
{
	public class SetTipShopInputActiveCommand : ICommand
	{
		[Inject]
		public TipShopController TipShopController { private get; set; }
		private readonly bool value;

		public SetTipShopInputActiveCommand(bool value)
		{
			this.value = value;
		}

		public void Execute()
		{
			TipShopController.SetInputActive(value);
		}
	}
}
