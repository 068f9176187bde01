/*
 * Turns on the island button for the active sale, as reported by GetActiveSaleCommand, and turns
 * off the other sale's button. When no sale is active it returns early and leaves both buttons
 * unchanged. Only one sale button can be enabled at a time, because the two switch cases always
 * set the two buttons to opposite states.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;

namespace Alsanor.Adv5.Shared
{
	public class ActivateSaleButtonCommand : ICommand
	{
		public ActivateSaleButtonCommand()
		{
		}

		[Inject]
		public InjectionService InjectionService { private get; set; }

		[Inject]
		public IslandUIController IslandUIController { private get; set; }

		public void Execute()
		{
			var activeSale = InjectionService.Inject(new GetActiveSaleCommand()).Execute();

			if (!activeSale.HasValue)
			{
				return;
			}

			switch (activeSale.Value)
			{
				case GetActiveSaleCommand.Sale.HolidaySale:
					IslandUIController.SetButtonEnabled<HolidaySaleButtonViewController>(true);
					IslandUIController.SetButtonEnabled<LifeCycleSaleButtonViewController>(false);
					break;
				case GetActiveSaleCommand.Sale.LifeCycleSale:
					IslandUIController.SetButtonEnabled<LifeCycleSaleButtonViewController>(true);
					IslandUIController.SetButtonEnabled<HolidaySaleButtonViewController>(false);
					break;
			}
		}
	}
}
