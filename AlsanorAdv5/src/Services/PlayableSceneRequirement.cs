/*
 * Scene-range requirement met when the last playable scene number is between min and max
 * inclusive; for example, min 3 and max 5 accept scenes 3, 4 and 5.
 */
namespace Alsanor.Adv5.Services
{
	public class PlayableSceneRequirement : RangeRequirement<int>
	{
		public PlayableSceneRequirement(int requirementMin, int requirementMax) : base(requirementMin, requirementMax)
		{

		}

		public override bool IsMet(RequirementProgress progress)
		{
			return (progress.LastPlayableSceneNumber >= requirementMin) && !(progress.LastPlayableSceneNumber > requirementMax);
		}
	}
}
