/*
 * Clears the current iso item selection and brings back the normal island interface. Execute
 * resets the aviary camera follow target, and if an item was selected it deselects that item,
 * updates its connected neighbours at its origin and deselects its view. It then shows the island
 * UI, enables tooltips, hides context menus, marks isometry regions dirty and plays the placement
 * sound.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.Island
{
    public class DeselectionCommand : ICommand
    {
        [Inject]
        public IsoItemViewControllerService IsoItemViewControllerService { get; set; }
        [Inject]
        public IsoItemInteractionService IsoItemInteractionService { get; set; }
        [Inject]
        public IslandContextMenuController IslandContextMenuController { get; set; }
        [Inject]
        public IslandTooltipsController IslandTooltipsController { get; set; }
        [Inject]
        public InjectionService InjectionService { get; set; }
        [Inject]
        public AudioService AudioService { get; set; }
        [Inject]
        public IsometryRegionsController IsometryRegionsController { private get; set; }
        [Inject]
        public AviaryStateService AviaryStateService { private get; set; }

        public void Execute()
        {
            // The state is captured before Deselect so the same item is still at hand for the
            // neighbour update and the view controller lookup later on.
            var selectedIsoItemState = IsoItemInteractionService.GetSelected();

            // This runs ahead of the null check, so the camera follow target is cleared even when
            // nothing is selected.
            AviaryStateService.ResetCameraFollowTarget();

            if (selectedIsoItemState == null)
                return;

            IsoItemInteractionService.Deselect();

            var updateConnectedNeighboursCommand = 
                InjectionService.Inject(new UpdateConnectedNeighboursCommand(selectedIsoItemState, selectedIsoItemState.Origin));
            updateConnectedNeighboursCommand.Execute();

            var isoItemViewController = IsoItemViewControllerService.GetViewController(selectedIsoItemState);
            isoItemViewController.Deselect(true);

            InjectionService.Inject(new ShowIslandUICommand()).Execute();

            IslandTooltipsController.Enable();
            IslandContextMenuController.HideAll();
            IsometryRegionsController.SetDirty();

            AudioService.PlaySFX(AudioId.iso_item_place);
        }
    }
}
