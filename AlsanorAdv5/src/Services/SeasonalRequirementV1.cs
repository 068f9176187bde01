/*
 * Seasonal requirement built from a plain float, and met when the seasonal progress percent is at
 * least that value.
 */
namespace Alsanor.Adv5.Services
{
	public class SeasonalRequirementV1 : Requirement<float>, IRequirement
	{
		public SeasonalRequirementV1(float requirement) : base(requirement)
		{
		}

		public override bool IsMet(RequirementProgress progress)
		{
			return progress.SeasonalProgressAsPercent >= requirement;
		}
	}
}
