using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.SceneBrowser;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Finishes an upgrade whose time has run out: the item goes up a level (a landmark's
    /// renovation starts over) and the player gets the flowers the new level adds (a finished seasonal collection item counts for the season),
    /// in one save; the construction site goes and the view shows
    /// the new level, and a scene those flowers unlock is unlocked and announced. An upgrade still
    /// running is left alone (Accepted stays false).
    /// </summary>
    public class AcceptUpgradeIsoItemCommand : ICommand
    {
        private readonly IsoItemState isoItem;

        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public FlowerStateService FlowerStateService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
        [Inject] public SeasonalStateService SeasonalStateService { private get; set; }
        [Inject] public PopupLoader PopupLoader { private get; set; }

        public AcceptUpgradeIsoItemCommand(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
        }

        public bool Accepted { get; private set; }

        public void Execute()
        {
            var now = Scheduler.UtcNow;
            if (!isoItem.IsUpgradeReadyToBeFinished(now))
            {
                return;
            }

            var flowers = 0;
            GameStateService.Save(() =>
            {
                var flowersBefore = isoItem.GetFlowers();
                isoItem.FinishUpgrade(now);
                if (isoItem.Config.Landmark != null)
                {
                    // A landmark's renovation starts over on its new level.
                    isoItem.LevelBarProgress = 0;
                    isoItem.LevelDotProgress = 0;
                    InjectionService.Inject(new UpdateLandmarkAccomplishmentCommand()).Execute();
                }
                SeasonalStateService.TryCollectCurrency(isoItem.Id);
                flowers = isoItem.GetFlowers() - flowersBefore;
                FlowerStateService.AddFlowers(flowers);
            });
            Accepted = true;

            var construction = SceneLoader.GetLoadedController<IslandConstructionController>();
            if (construction != null)
            {
                construction.RemoveConstruction(isoItem, true);
            }
            var viewController = IsoItemViewControllerService.GetViewController(isoItem);
            if (viewController != null)
            {
                viewController.UpdateSprite();
            }

            InjectionService.Inject(new ShowFloatingNumberCommand(new List<DooberResource>
            {
                new DooberResource { Type = ResourceType.Flower, Amount = flowers }
            }, isoItem)).Execute();

            // The flowers may unlock the next scene, which its popup announces.
            var unlocked = InjectionService.Inject(new UnlockAvailableSceneCommand()).Execute();
            if (unlocked != null)
            {
                PopupLoader.Load<SceneUnlockPopupRoot, SceneUnlockPopupController>(controller => controller.Init(unlocked)).StartAndCatch();
            }
        }
    }
}
