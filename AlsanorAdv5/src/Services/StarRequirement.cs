/*
 * Star-level requirement met for levels from min to max inclusive; the package service ranks
 * packages that carry it above those without.
 */
namespace Alsanor.Adv5.Services
{
	public class StarRequirement : RangeRequirement<int>
	{
		public StarRequirement(int requirementMin, int requirementMax) : base(requirementMin, requirementMax)
		{

		}

		public override bool IsMet(RequirementProgress progress)
		{
			return (progress.StarLevel >= requirementMin) && !(progress.StarLevel > requirementMax);
		}
	}
}
