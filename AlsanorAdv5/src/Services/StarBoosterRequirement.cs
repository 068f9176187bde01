/*
 * Star-booster requirement whose comparison lives in the base class; this class only supplies the
 * player's star-booster count from the progress snapshot.
 */
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
	public class StarBoosterRequirement : ResourcesRequirement
	{
		public StarBoosterRequirement(int configStarBoosters) : base(configStarBoosters)
		{

		}

		public StarBoosterRequirement(string requirement) : base(requirement)
		{

		}

		protected override int GetResourceAmount(RequirementProgress progress)
		{
			return progress.StarBoosters;
		}
	}
}
