using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Selects an iso item in a mode (selection, movement, placement, storage placement): the
    /// interaction service holds it, its view and the selection grid show it, the tooltips give
    /// way to the context menu of the mode, and the camera centres on it unless told not to.
    /// </summary>
    public class SelectionCommand : ICommand
    {
        private readonly IsoItemState isoItem;
        private readonly IsoItemInteractionMode mode;
        private readonly bool centerCamera;

        [Inject] public IsoItemInteractionService IsoItemInteractionService { private get; set; }
        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
        [Inject] public SelectionViewController SelectionViewController { private get; set; }
        [Inject] public IslandMovementController IslandMovementController { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public AudioService AudioService { private get; set; }

        public SelectionCommand(IsoItemState isoItem, IsoItemInteractionMode mode = IsoItemInteractionMode.SelectionMode, bool centerCamera = true)
        {
            this.isoItem = isoItem;
            this.mode = mode;
            this.centerCamera = centerCamera;
        }

        public void Execute()
        {
            if (isoItem == null)
            {
                return;
            }

            isoItem.TempPosition = isoItem.Origin;
            IsoItemInteractionService.Select(isoItem, mode);

            var viewController = IsoItemViewControllerService.GetViewController(isoItem);
            if (viewController != null)
            {
                viewController.Select(true);
            }

            // Obstacles, shrubs and regions are only selected to be cleared or unlocked, so no
            // grid is shown for them in selection mode.
            if (mode != IsoItemInteractionMode.SelectionMode || isoItem.Config.Behaviour.CanBeMoved)
            {
                SelectionViewController.Select(isoItem);
            }

            var contextMenu = SceneLoader.GetLoadedController<IslandContextMenuController>();
            if (contextMenu != null)
            {
                contextMenu.Display();
            }

            if (centerCamera && mode == IsoItemInteractionMode.SelectionMode)
            {
                IslandMovementController.CenterAt(isoItem);
            }

            AudioService.PlaySFX(AudioId.iso_item_select);
        }
    }
}
