/*
 * Cancels placing an item. In placement mode it shows the island UI canvas if that controller is
 * loaded, runs a deselection command, removes the selected item from the grid map and from the
 * view controller service, recomputes the flower maximum through another command, and fires the
 * placement-finished feature trigger. Outside placement mode it returns without doing anything.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using NLog;

namespace Alsanor.Adv5.Island
{
    /// <summary> Exits <see cref="IsoItemInteractionMode.PlacementMode"/> and removes the selected <see cref="IsoItem"/>. </summary>
    public class CancelPlacementModeCommand : ICommand
    {
        [Inject]
        public GridMap GridMap { private get; set; }
        
        [Inject]
        public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
        
        [Inject]
        public InjectionService InjectionService { private get; set; }
        
        [Inject]
        public FeatureTriggerController FeatureTriggerController { private get; set; }
        
        [Inject]
        public IsoItemInteractionService IsoItemInteractionService { private get; set; }
        
        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        public void Execute()
        {
            if (IsoItemInteractionService.GetMode() != IsoItemInteractionMode.PlacementMode)
            {
                return;
            }

            // The selected item is read before the deselection command runs, so both removals
            // below still get the same item whatever deselection does to the selection.
            var selected = IsoItemInteractionService.GetSelected();
            
            TryShowIslandUICanvas();

            InjectionService.Inject(new DeselectionCommand()).Execute();

            GridMap.Remove(selected);
            IsoItemViewControllerService.Remove(selected);
            InjectionService.Inject(new UpdateMaxFlowersCommand()).Execute();

            FeatureTriggerController.Trigger(TriggerOrigin.IsoItemPlacementFinished);
        }

        private void TryShowIslandUICanvas()
        {
            // The island UI controller may not be loaded; in that case the canvas step is skipped
            // and the cancel still goes ahead.
            var controller = SceneLoader.GetLoadedController<IslandUIController>();
            if (controller != null)
            {
                controller.ShowCanvas();
            }           
        }
    }
}
