/*
 * Base for float requirements parsed from a config string that carries both the threshold and a
 * comparison operator; this base IsMet always returns false, so a subclass must override it.
 */
namespace Alsanor.Adv5.Services
{
	public class FloatRequirement : Requirement<float>
	{
		protected readonly bool useGreaterThan;
		protected FloatRequirement(string requirement) : base(RequirementsUtil.GetRequirementValueAsFloat(requirement))
		{
			useGreaterThan = RequirementsUtil.IsRequirementOperatorGreaterThan(requirement);
		}

		public override bool IsMet(RequirementProgress progress)
		{
			return false;
		}
	}
}
