/*
 * Energy requirement built from a plain float, and met only while the energy percent is strictly
 * below it.
 */
namespace Alsanor.Adv5.Services
{
	public class EnergyRequirementV1 : Requirement<float>, IRequirement
	{
		public EnergyRequirementV1(float requirement) : base(requirement)
		{
		}

		public override bool IsMet(RequirementProgress progress)
		{
			return progress.EnergyAsPercent < requirement;
		}
	}
}
