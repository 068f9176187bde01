/*
 * Base for single-threshold requirements. Subclasses implement IsMet against the stored value, and
 * ToString prints the type and threshold for diagnostics.
 */
namespace Alsanor.Adv5.Services
{
	public abstract class Requirement<T> : IRequirement
	{
		protected readonly T requirement;

		public abstract bool IsMet(RequirementProgress progress);

		protected Requirement(T requirement)
		{
			this.requirement = requirement;
		}

		public override string ToString()
		{
			return string.Format("{0} [{1}] ", this.GetType(), this.requirement);
		}
	}
}
