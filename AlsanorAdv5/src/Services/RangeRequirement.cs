/*
 * Base for requirements bounded by a min and a max. Subclasses decide how the snapshot is compared
 * with both bounds, and ToString prints the type and both bounds for logs.
 */
namespace Alsanor.Adv5.Services
{
	public abstract class RangeRequirement<T> : IRequirement
	{
		protected readonly T requirementMin;
		protected readonly T requirementMax;

		public abstract bool IsMet(RequirementProgress progress);

		protected RangeRequirement(T requirementMin, T requirementMax)
		{
			this.requirementMin = requirementMin;
			this.requirementMax = requirementMax;
		}

		public override string ToString()
		{
			return string.Format("{0} [{1}] [{2}] ", this.GetType(), this.requirementMin, this.requirementMax);
		}
	}
}
