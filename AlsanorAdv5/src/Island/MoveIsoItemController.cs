using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Drags the selected iso item over the grid: the tile under the finger (shifted by the screen
    /// offset between finger and item) becomes the item's TempPosition and its view, the selection
    /// grid and the context menu (where the item fits) follow. The move is kept or dropped by the
    /// command that ends the mode.
    /// </summary>
    public class MoveIsoItemController
    {
        private readonly Camera camera;
        private Vector2 screenOffset;
        private bool moving;

        [Inject] public IsoItemInteractionService IsoItemInteractionService { private get; set; }
        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }
        [Inject] public SelectionViewController SelectionViewController { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }

        public MoveIsoItemController(Camera camera)
        {
            this.camera = camera;
        }

        public void SetScreenOffset(Vector2 offset)
        {
            screenOffset = offset;
        }

        public Vector2 GetScreenOffset()
        {
            return screenOffset;
        }

        public bool IsMoving()
        {
            return moving;
        }

        public void BeginDrag()
        {
            moving = IsoItemInteractionService.HasSelection();
        }

        /// <summary>
        /// Starts at the press: the offset keeps the item where it is under the finger.
        /// </summary>
        public void BeginDrag(Vector2 pressPosition)
        {
            BeginDrag();
            if (moving)
            {
                var selected = IsoItemInteractionService.GetSelected();
                screenOffset = Grid.GridToScreenPosition(selected.TempPosition, camera) - pressPosition;
            }
        }

        public void Drag(Vector2 screenPosition)
        {
            if (!moving)
            {
                return;
            }
            var selected = IsoItemInteractionService.GetSelected();
            selected.TempPosition = Grid.ScreenToGridPosition(screenPosition + screenOffset, camera);
            UpdateView();
        }

        public void EndDrag(Vector2 screenPosition)
        {
            Drag(screenPosition);
            moving = false;
        }

        /// <summary>
        /// The item goes back to its origin.
        /// </summary>
        public void CancelDrag()
        {
            if (moving && IsoItemInteractionService.HasSelection())
            {
                var selected = IsoItemInteractionService.GetSelected();
                selected.TempPosition = selected.Origin;
                UpdateView();
            }
            moving = false;
        }

        private void UpdateView()
        {
            var selected = IsoItemInteractionService.GetSelected();
            var viewController = IsoItemViewControllerService.GetViewController(selected);
            if (viewController != null)
            {
                viewController.UpdatePosition();
            }
            SelectionViewController.Select(selected);
            var contextMenu = SceneLoader.GetLoadedController<IslandContextMenuController>();
            if (contextMenu != null)
            {
                contextMenu.Refresh();
            }
        }
    }
}
