/*
 * Decides whether the upgrade-building tutorial can start, and starts it. CanTrigger looks for the
 * first estate item and checks its level, its upgrade state and the second scene's progress.
 * Trigger executes the start command without any further checks.
 */
using Alsanor.Adv5.Island;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Shared
{
	public class UpgradeBuildingTutorialTrigger : IFeatureTrigger
	{
		public UpgradeBuildingTutorialTrigger()
		{
		}

		[Inject]
		public IsoItemStateService IsoItemStateService { private get; set; }

		[Inject]
		public SceneStateService SceneStateService { private get; set; }

		[Inject]
		public InjectionService InjectionService { private get; set; }

		public bool CanTrigger()
		{
			var estate = IsoItemStateService.CurrentIsoItems.FindWithConfigId(FunnelConstants.EstateId).FirstOrDefault();
			// With no estate item on the island, the tutorial cannot start.
			if (estate == null)
			{
				return false;
			}

			// All four conditions must hold: the estate is at level 1 with no upgrade running, the
			// second scene is unlocked, and that scene's Clues equals exactly 2.
			var canTrigger = estate.Level == 1 && !estate.IsUpgradeInProgress
				&& SceneStateService.HasUnlocked(FunnelConstants.SecondSceneId)
				&& SceneStateService.GetScene(FunnelConstants.SecondSceneId).Clues == 2;
			return canTrigger;
		}

		public void Trigger()
		{
			InjectionService.Inject(new StartUpgradeBuildingTutorialCommand()).Execute();
		}
	}
}
