/*
 * Leaves movement mode for the selected item. When the exit is confirmed and the grid map accepts
 * the temporary position, the move is committed through GridMap.MoveTo inside a saved state
 * change. In movement mode the item is always deselected afterwards, whether or not it moved.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary> Exits <see cref="IsoItemInteractionMode.MovementMode"/> and updates <see cref="IsoItemState"/>s stored data with the new position. </summary>
    public class ExitMovementModeCommand : ICommand
    {
        private readonly bool confirmed;

        [Inject] public InjectionService InjectionService { private get; set; }

        [Inject] public IsoItemInteractionService IsoItemInteractionService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public GridMap GridMap { private get; set; }

        public ExitMovementModeCommand(bool confirmed)
        {
            this.confirmed = confirmed;
        }

        public void Execute()
        {
            if (IsoItemInteractionService.GetMode() != IsoItemInteractionMode.MovementMode)
            {
                return;
            }

            var isoItem = IsoItemInteractionService.GetSelected();
            // An unconfirmed exit never moves the item, and CanPlace is not evaluated at all in
            // that case.
            var canPlace = confirmed && GridMap.CanPlace(isoItem.TempPosition, isoItem.Config.Size, isoItem);

            if (canPlace)
            {
                GameStateService.Save(() => { GridMap.MoveTo(isoItem, isoItem.TempPosition); });
            }

            // Deselection also runs when the position was rejected, so a failed confirm drops the
            // selection.
            InjectionService.Inject(new DeselectionCommand()).Execute();
        }
    }
}
