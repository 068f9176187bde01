/*
 * Decides whether the storage tutorial can start, and starts it. CanTrigger checks the conditions
 * and picks an item, saving it in isoItem, and Trigger reads that field, so CanTrigger must have
 * returned true first. Trigger puts one item with config id "485" into the inbox if none is there
 * yet, then starts the tutorial with the chosen item.
 */
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Shared
{
	public class StorageTutorialTrigger : IFeatureTrigger
	{
		private IsoItemState isoItem;

		public StorageTutorialTrigger()
		{
		}

		[Inject]
		public IsoItemStateService IsoItemStateService { private get; set; }

		[Inject]
		public IsoItemConfigService IsoItemConfigService { private get; set; }

		[Inject]
		public TutorialStateService TutorialStateService { private get; set; }

		[Inject]
		public SceneStateService SceneStateService { private get; set; }

		[Inject]
		public ConstantsConfigService ConstantsConfigService { private get; set; }

		[Inject]
		public IGameStateService GameStateService { private get; set; }

		[Inject]
		public StorageStateService StorageStateService { private get; set; }

		[Inject]
		public InjectionService InjectionService { private get; set; }

		public bool CanTrigger()
		{
			// It stops early once the tutorial has been seen, or while the latest active chapter
			// is below the storage unlock chapter.
			if (TutorialStateService.HasSeenStorageTutorial() ||
			    SceneStateService.GetLatestActiveChapterNumber() < ConstantsConfigService.StorageConstantsConfig.UnlockChapter)
			{
				return false;
			}

			// The first choice is a storable size-1 item that cannot be bought again. The fallback
			// is any storable size-2 item.
			isoItem = IsoItemStateService.PlayerIsoItems
				.FirstOrDefault(item => item.IsStorable() && item.Config.Size == 1 && !item.Config.Behaviour.CanBeBoughtAgain);

			if (isoItem == null)
			{
				isoItem = IsoItemStateService.PlayerIsoItems.FirstOrDefault(item => item.IsStorable() && item.Config.Size == 2);
			}

			return isoItem != null;
		}

		public void Trigger()
		{
			// The add is skipped when a copy is already in the inbox, so triggering again does not
			// stack extra copies.
			var tutorialItemAmountInInbox = StorageStateService.GetStoredIsoItemAmount("485", StorageStateService.BucketType.Inbox);
			if (tutorialItemAmountInInbox == 0)
			{
				var tutorialItem = IsoItemConfigService.GetConfig("485").Value;
				// The add runs inside GameStateService.Save.
				GameStateService.Save(() => StorageStateService.Add(tutorialItem, 1, true, StorageStateService.BucketType.Inbox));
			}
			InjectionService.Inject(new StartStorageTutorialCommand(isoItem)).Execute();
		}
	}
}
