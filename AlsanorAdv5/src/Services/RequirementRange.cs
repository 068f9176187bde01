/*
 * Base for requirements bounded by a minimum and maximum of type T; subclasses decide how IsMet
 * checks progress against them.
 */
namespace Alsanor.Adv5.Services {
    public abstract class RequirementRange<T> : IRequirement
    {
        protected readonly T requirementMin;
        protected readonly T requirementMax;

        public abstract bool IsMet(RequirementProgress progress);

        protected RequirementRange(T requirementMin, T requirementMax)
        {
            this.requirementMin = requirementMin;
            this.requirementMax = requirementMax;
        }

        public override string ToString() {
            // GetType gives the concrete subclass name, followed by both bounds in brackets.
            return string.Format("{0} [{1}] [{2}] ", GetType(), requirementMin, requirementMax);
        }
    }
}
