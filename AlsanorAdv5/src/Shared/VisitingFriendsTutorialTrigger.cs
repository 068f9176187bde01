/*
 * Decides whether the visiting-friends tutorial can start, and starts it. The conditions are a
 * star threshold, the tutorial not yet seen, a coin threshold, and free grid space for the
 * tutorial shrub near its default position. Trigger repeats the shrub config and free-space
 * lookups, then passes the config and the found position to the tutorial command.
 */
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Shared
{
	public class VisitingFriendsTutorialTrigger : IFeatureTrigger
	{
		private readonly Log Log = Log.Logger<VisitingFriendsTutorialTrigger>();

		public VisitingFriendsTutorialTrigger() { }

		[Inject]
		public TutorialStateService TutorialStateService { private get; set; }

		[Inject]
		public InjectionService InjectionService { private get; set; }

		[Inject]
		public SceneStateService SceneStateService { private get; set; }

		[Inject]
		public CurrencyStateService CurrencyStateService { private get; set; }

		[Inject]
		public IsoItemConfigService IsoItemConfigService { private get; set; }

		[Inject]
		public GridMap GridMap { private get; set; }

		[Inject]
		public ConstantsConfigService ConstantsConfigService { private get; set; }

		public bool CanTrigger()
		{
			bool canTrigger = false;
			// The star check is inclusive (>=) but the coin check is strict (>). With a coin
			// threshold of 100, the player needs at least 101 coins.
			if (SceneStateService.TotalStars >= ConstantsConfigService.TutorialConstantsConfig.VisitFriendsStarsThreshold &&
			    !TutorialStateService.HasSeenVisitingFriendsTutorial())
			{
				// Because && short-circuits, the grid search in HasFreeSpaceOnIsland runs only
				// once the coin check passes.
				canTrigger = CurrencyStateService.GetUsersAmountOfType(CurrencyType.Coins) > ConstantsConfigService.TutorialConstantsConfig.VisitFriendsCoinsThreshold
				             && HasFreeSpaceOnIsland();
			}
			return canTrigger;
		}

		public void Trigger()
		{
			var tutorialShrubConfigId = ShrubConfig();
			// The free space is searched again here rather than reused from CanTrigger, so the
			// position comes from the grid as it is now.
			var tutorialShrubPosition = ShrubPosition(tutorialShrubConfigId.Value.Size);

			InjectionService.Inject(new StartVisitFriendsTutorialCommand(tutorialShrubConfigId.Value,
				tutorialShrubPosition.Value)).Execute();
		}

		private bool HasFreeSpaceOnIsland()
		{
			var tutorialShrubConfig = ShrubConfig();
			if (tutorialShrubConfig.HasNothing)
			{
				// A missing shrub config is logged and treated as no free space, so CanTrigger
				// returns false.
				Log.Error("Couldn't find Shrub Config");
				return false;
			}
			return ShrubPosition(tutorialShrubConfig.Value.Size).HasValue;
		}

		private OptionalResult<IsoItemConfig> ShrubConfig()
		{
			return IsoItemConfigService.GetConfig(VisitFriendsTutorialConstants.ShrubIsoItemId);
		}

		private OptionalResult<IntVector> ShrubPosition(int size)
		{
			// The search starts at the default shrub position and uses the shrub's size. An empty
			// result means no space.
			return GridMap.FindFreeSpace(VisitFriendsTutorialConstants.DefaultShrubPosition, size);
		}
	}
}
