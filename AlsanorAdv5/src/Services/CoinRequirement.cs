/*
 * Coin requirement whose comparison lives in the base class; this class only supplies the player's
 * coin count from the progress snapshot.
 */
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
	public class CoinRequirement : ResourcesRequirement
	{
		public CoinRequirement(int requirement) : base(requirement)
		{

		}

		public CoinRequirement(string requirement) : base(requirement)
		{

		}

		protected override int GetResourceAmount(RequirementProgress progress)
		{
			return progress.Coins;
		}
	}
}
