using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The selection grid under the selected item: one grid per item size in the isometry scene's
    /// SelectionView, put on the item's TempPosition and tinted by whether the item fits there.
    /// </summary>
    public class SelectionViewController
    {
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public GridMap GridMap { private get; set; }

        private bool gridAndArrowsVisible = true;
        private SelectionViewGridSize shown;

        /// <summary>
        /// Whether the selected item fits where the grid was put last.
        /// </summary>
        public bool IsValid { get; private set; }

        public void SetGridAndArrowsVisible(bool visible)
        {
            gridAndArrowsVisible = visible;
            if (shown != null)
            {
                shown.gameObject.SetActive(visible);
            }
        }

        /// <summary>
        /// Shows the grid of the item's size on its TempPosition, in the valid colour when it fits
        /// there (an obstacle's own tiles count as valid) and the invalid colour otherwise.
        /// </summary>
        public void Select(IsoItemState isoItem)
        {
            IsValid = GridMap.CanPlace(isoItem.TempPosition, isoItem.Config.Size, isoItem);
            var view = GetView();
            Color color = Color.white;
            if (view != null)
            {
                color = !IsValid ? view.InvalidColor
                    : isoItem.Config.Category == IsoItemCategory.Obstacle ? view.ValidObstacleColor : view.ValidColor;
            }
            Show(isoItem.TempPosition, isoItem.Config.Size, IsoItemViewController.SelectedItemSortingOrder - 1, color);
        }

        /// <summary>
        /// Marks a free tile for the tutorial, in its own colour and sorting order.
        /// </summary>
        public void SelectEmptyTileForTutorial(IntVector position, int size, int sortingOrder, Color color)
        {
            Show(position, size, sortingOrder, color);
        }

        public void Deselect()
        {
            if (shown != null)
            {
                shown.gameObject.SetActive(false);
            }
            shown = null;
        }

        private void Show(IntVector position, int size, int sortingOrder, Color color)
        {
            Deselect();
            var view = GetView();
            if (view == null || view.BuildingSizes == null || view.BuildingSizes.Length == 0)
            {
                return;
            }
            shown = view.BuildingSizes[Mathf.Clamp(size - 1, 0, view.BuildingSizes.Length - 1)];
            if (shown == null)
            {
                return;
            }
            shown.transform.position = Grid.GridToWorldPosition(position);
            if (shown.TileRenderers != null)
            {
                foreach (var tile in shown.TileRenderers)
                {
                    if (tile != null)
                    {
                        tile.sortingOrder = sortingOrder;
                        tile.material.color = color;
                    }
                }
            }
            shown.gameObject.SetActive(gridAndArrowsVisible);
        }

        private SelectionView GetView()
        {
            var isometry = SceneLoader.GetLoadedController<IslandIsometryController>();
            return isometry != null ? isometry.SceneRoot.SelectionView : null;
        }
    }
}
