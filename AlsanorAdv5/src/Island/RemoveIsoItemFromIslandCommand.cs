using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Takes an item that has left the player's items off the island (clearing an obstacle or a
    /// shrub): the selection and its context menu when it was selected, its tiles on the grid and
    /// its view.
    /// </summary>
    public class RemoveIsoItemFromIslandCommand : ICommand
    {
        private readonly IsoItemState isoItem;

        [Inject] public GridMap GridMap { private get; set; }
        [Inject] public IsoItemInteractionService IsoItemInteractionService { private get; set; }
        [Inject] public SelectionViewController SelectionViewController { private get; set; }
        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }

        public RemoveIsoItemFromIslandCommand(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
        }

        public void Execute()
        {
            if (IsoItemInteractionService.IsSelected(isoItem))
            {
                IsoItemInteractionService.Deselect();
                SelectionViewController.Deselect();
                var contextMenu = SceneLoader.GetLoadedController<IslandContextMenuController>();
                if (contextMenu != null)
                {
                    contextMenu.HideAll();
                }
            }
            GridMap.Remove(isoItem);
            if (IsoItemViewControllerService.GetViewController(isoItem) != null)
            {
                IsoItemViewControllerService.Remove(isoItem);
            }
        }
    }
}
