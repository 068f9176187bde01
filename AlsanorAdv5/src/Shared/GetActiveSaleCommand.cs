/*
 * Reports which sale is active, or None if neither is. The holiday sale is checked first, so when
 * both sales are active the result is HolidaySale.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Shared
{
	public class GetActiveSaleCommand : IResultCommand<OptionalResult<GetActiveSaleCommand.Sale>>
	{
		public enum Sale
		{
			HolidaySale,
			LifeCycleSale
		}

		public GetActiveSaleCommand()
		{
		}

		[Inject]
		public HolidaySalesStateService HolidaySalesStateService { private get; set; }

		[Inject]
		public LifeCycleSaleStateService LifeCycleSaleStateService { private get; set; }

		public OptionalResult<Sale> Execute()
		{
			if (HolidaySalesStateService.IsSaleActive())
			{
				return OptionalResult.Create(Sale.HolidaySale);
			}
			if (LifeCycleSaleStateService.IsSaleActive())
			{
				return OptionalResult.Create(Sale.LifeCycleSale);
			}

			// Reached only when neither state service reports an active sale.
			return OptionalResult<Sale>.None;
		}
	}
}
