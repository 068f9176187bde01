/*
 * Reports a card cap taken from a settable property that the simulator's slider writes.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Tools
{
	public class SimulatorPhotobookStateService : PhotobookStateService
	{
		public int MaximumDroppingCards { get; set; }

		public override int GetMaximumDroppingCards()
		{
			return MaximumDroppingCards;
		}
	}
}
