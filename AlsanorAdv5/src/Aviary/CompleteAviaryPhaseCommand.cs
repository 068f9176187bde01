/*
 * Completes an aviary phase. It saves the aviary item as upgrading with a timer started one second
 * in the past, then registers the item with island construction. Finally it closes the aviary
 * popup if that popup is loaded and refreshes the island tooltips.
 */
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Landmark;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Aviary
{
    public class CompleteAviaryPhaseCommand : ICommand
    {
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public IslandConstructionController IslandConstructionController { private get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public IslandTooltipsController IslandTooltipsController { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        public void Execute()
        {
            AddBowToAviary();

            var controller = SceneLoader.GetLoadedController<AviaryController>();
            if (controller != null)
            {
                controller.ClosePopup();
            }

            IslandTooltipsController.Refresh();
        }

        private void AddBowToAviary()
        {
            // First throws InvalidOperationException if no current item has the aviary id.
            var aviary = IsoItemStateService.CurrentIsoItems.First(item => item.Id == LandmarkConstants.AviaryId);

            GameStateService.Save(() =>
            {
                aviary.IsUpgradeInProgress = true;
                // The start time is Scheduler.UtcNow minus one second, e.g. a current time of
                // 12:00:00 gives 11:59:59.
                aviary.StartUpgradeTimer(Scheduler.UtcNow.AddSeconds(-1));
            });

            IslandConstructionController.AddConstruction(aviary);
        }
    }
}
