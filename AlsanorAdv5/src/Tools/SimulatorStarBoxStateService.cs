/*
 * Always reports that star boxes should drop no iso item.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Tools
{
	public class SimulatorStarBoxStateService: StarBoxStateService
	{
		public override bool ShouldDropIsoItem()
		{
			return false;
		}
	}
}
