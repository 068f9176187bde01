/*
 * Date-window requirement that is met when the snapshot's current time lies between the min and
 * max, with both ends inclusive.
 */
using System;

namespace Alsanor.Adv5.Services
{
	public class DateRequirement : RangeRequirement<DateTime>
	{
		public DateRequirement(DateTime requirementMin, DateTime requirementMax) : base(requirementMin, requirementMax)
		{

		}

		public override bool IsMet(RequirementProgress progress)
		{
			return (progress.CurrentTime >= requirementMin) && (progress.CurrentTime <= requirementMax);
		}
	}
}
