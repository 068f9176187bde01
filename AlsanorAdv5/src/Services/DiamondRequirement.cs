/*
 * Diamond requirement whose comparison lives in the base class; this class only supplies the
 * player's diamond count from the progress snapshot.
 */
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
	public class DiamondRequirement : ResourcesRequirement
	{
		public DiamondRequirement(int requirement) : base(requirement)
		{

		}

		public DiamondRequirement(string requirement) : base(requirement)
		{

		}

		protected override int GetResourceAmount(RequirementProgress progress)
		{
			return progress.Diamonds;
		}
	}
}
