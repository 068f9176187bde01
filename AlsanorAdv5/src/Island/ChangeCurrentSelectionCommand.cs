/*
 * Switches the island selection from the currently selected item to a new one. If the current item
 * is being moved, the move is first committed to its temporary position, but only when the grid
 * accepts that spot. The current item is then deselected: its connected neighbours are updated,
 * its view is deselected, the isometry regions are marked dirty and a place sound plays. Finally
 * the new item is selected and the camera centres on it.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using IsoItemState = Alsanor.Adv5.Services.IsoItemState;

namespace Alsanor.Adv5.Island
{
    public class ChangeCurrentSelectionCommand : ICommand
    {
        private readonly IsoItemState newSelection;

        public ChangeCurrentSelectionCommand(IsoItemState newSelection)
        {
            this.newSelection = newSelection;
        }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public IsoItemInteractionService IsoItemInteractionService { private get; set; }

        [Inject]
        public IslandMovementController IslandMovementController { private get; set; }

        [Inject]
        public GridMap GridMap { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public IsoItemViewControllerService IsoItemViewControllerService { get; set; }

        [Inject]
        public AudioService AudioService { get; set; }

        [Inject]
        public IsometryRegionsController IsometryRegionsController { private get; set; }

        public void Execute()
        {
            var current = IsoItemInteractionService.GetSelected();

            // Only in movement mode is there a pending temporary position to commit; in any other
            // mode the current item is deselected as it is.
            if (IsoItemInteractionService.GetMode() == IsoItemInteractionMode.MovementMode)
            {
                ExitMovementMode(current);
            }

            Deselect(current);
            Select(newSelection);
        }

        void ExitMovementMode(IsoItemState isoItem)
        {
            // The item itself is passed as the third argument to CanPlace alongside its temporary
            // position and configured size.
            var canPlace = GridMap.CanPlace(isoItem.TempPosition, isoItem.Config.Size, isoItem);
            // When the spot is blocked nothing is saved, so the grid keeps the item where it was.
            if (canPlace)
            {
                // The grid move runs inside GameStateService.Save, so it is persisted as part of
                // the game state.
                GameStateService.Save(() => GridMap.MoveTo(isoItem, isoItem.TempPosition));
            }
        }

        void Deselect(IsoItemState isoItem)
        {
            //Restore original position in case we were in movement mode
            IsoItemInteractionService.Deselect();
            //Update connected neighbours in case we moved
            InjectionService.Inject(new UpdateConnectedNeighboursCommand(isoItem, isoItem.Origin)).Execute();

            var view = IsoItemViewControllerService.GetViewController(isoItem);
            view.Deselect(true);
            IsometryRegionsController.SetDirty();
            AudioService.PlaySFX(AudioId.iso_item_place);
        }

        /// <summary>
        /// Selection is delegated to an injected SelectionCommand before the camera is centred on
        /// the item.
        /// </summary>
        void Select(IsoItemState isoItem)
        {
            InjectionService.Inject(new SelectionCommand(isoItem)).Execute();
            IslandMovementController.CenterAt(isoItem);
        }
    }
}
