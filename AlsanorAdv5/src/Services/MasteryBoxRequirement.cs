/*
 * Mastery-box requirement whose comparison lives in the base class; this class only supplies the
 * player's mastery-box count from the progress snapshot.
 */
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
	public class MasteryBoxRequirement : ResourcesRequirement
	{
		public MasteryBoxRequirement(int requirement) : base(requirement)
		{

		}

		public MasteryBoxRequirement(string requirement) : base(requirement)
		{

		}

		protected override int GetResourceAmount(RequirementProgress progress)
		{
			return progress.MasteryBoxes;
		}
	}
}
