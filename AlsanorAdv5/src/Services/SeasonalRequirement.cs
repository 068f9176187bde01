/*
 * Seasonal-progress requirement parsed from a string whose operator selects greater-than or
 * less-than; both tests are strict, so equal progress fails.
 */
namespace Alsanor.Adv5.Services
{
	public class SeasonalRequirement : FloatRequirement, IRequirement
	{
		public SeasonalRequirement(string requirement) : base(requirement)
		{

		}

		public override bool IsMet(RequirementProgress progress)
		{
			return (useGreaterThan ? (progress.SeasonalProgressAsPercent > requirement) : (progress.SeasonalProgressAsPercent < requirement));
		}
	}
}
