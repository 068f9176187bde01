/*
 * Clears a shrub during the visit-friends tutorial. Only reward collection is overridden: the
 * reward is claimed inside a game state save.
 */
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
	public class VisitFriendsTutorialClearShrubCommand : ClearShrubCommand
	{
		public VisitFriendsTutorialClearShrubCommand(IsoItemState isoItem) : base(isoItem)
		{
		}

		protected override void CollectShrub(RewardController reward)
		{
			GameStateService.Save(() =>
			{
				reward.Claim();
			});   
		}
	}
}
