using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// Container class to parse scene chest config and its reward controllers together for lookup
	/// of rewards from chests
	/// </summary>
	public class ChestAndReward
	{
		public SceneChestConfig.ChestConfig Chest;
		public RewardController Reward;

		/// <summary>
		/// Pairs a chest's config with the reward controller that pays it out, so either can be
		/// looked up from the other.
		/// </summary>
		public ChestAndReward(SceneChestConfig.ChestConfig chest, RewardController reward)
		{
			Chest = chest;
			Reward = reward;
		}
	}
}
