using System;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Compares a player's resource amount against a single integer threshold.
    /// </summary>
    public abstract class ResourcesRequirement : Requirement<Int32>
    {
        protected readonly bool useGreaterThan;

        /// <summary>
        /// For "&gt;5" the threshold is 5 and greater-than is used. For "&lt;5" or "5" the
        /// threshold is 5, compared with less-than.
        /// </summary>
        protected ResourcesRequirement(string requirement) : base(RequirementsUtil.GetRequirementValueAsInt(requirement))
        {
            this.useGreaterThan = RequirementsUtil.IsRequirementOperatorGreaterThan(requirement);
        }

        /// <summary>
        /// The V1 integer constructor always leaves useGreaterThan false.
        /// </summary>
        protected ResourcesRequirement(int requirement) : base(requirement)
        {
        }

        /// <summary>
        /// Both comparisons are strict, so an amount equal to the threshold never passes. With
        /// less-than, 5 against 5 fails.
        /// </summary>
        public override bool IsMet(RequirementProgress progress)
        {
            return (!this.useGreaterThan ? ((this.GetResourceAmount(progress) < this.requirement)) : (this.GetResourceAmount(progress) > this.requirement));
        }

        protected abstract Int32 GetResourceAmount(RequirementProgress progress);
    }
}
