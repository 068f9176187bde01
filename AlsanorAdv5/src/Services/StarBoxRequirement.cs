/*
 * Star-box requirement whose comparison lives in the base class; this class only supplies the
 * player's star-box count from the progress snapshot.
 */
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
	public class StarBoxRequirement : ResourcesRequirement
	{
		public StarBoxRequirement(int requirement) : base(requirement)
		{

		}

		public StarBoxRequirement(string requirement) : base(requirement)
		{

		}

		protected override int GetResourceAmount(RequirementProgress progress)
		{
			return progress.StarBoxes;
		}
	}
}
