/*
 * Compass requirement whose comparison lives in the base class; this class only supplies the
 * player's compass count from the progress snapshot.
 */
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
	public class CompassRequirement : ResourcesRequirement
	{
		public CompassRequirement(int requirement) : base(requirement)
		{

		}

		public CompassRequirement(string requirement) : base(requirement)
		{

		}

		protected override int GetResourceAmount(RequirementProgress progress)
		{
			return progress.Compasses;
		}
	}
}
