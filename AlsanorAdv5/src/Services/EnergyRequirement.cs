/*
 * Energy-percent requirement parsed from a string whose operator selects greater-than or
 * less-than; both tests are strict, so an equal value never passes.
 */
namespace Alsanor.Adv5.Services
{
	public class EnergyRequirement : FloatRequirement, IRequirement
	{
		public EnergyRequirement(string requirement) : base(requirement)
		{
		}

		public override bool IsMet(RequirementProgress progress)
		{
			return (useGreaterThan ? (progress.EnergyAsPercent > requirement) : (progress.EnergyAsPercent < requirement));
		}
	}
}
