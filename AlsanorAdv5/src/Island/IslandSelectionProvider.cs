using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Finds the iso item under a point of the screen: the tile under the point through the island
    /// camera, and the item that takes it on the grid.
    /// </summary>
    public class IslandSelectionProvider
    {
        [Inject] public GridMap GridMap { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }

        public IsoItemState GetIsoItemAtScreenPoint(Vector2 screenPoint)
        {
            var camera = IsoCamera();
            if (camera == null)
            {
                return null;
            }
            return GridMap.IsoItemAt(Grid.ScreenToGridPosition(screenPoint, camera));
        }

        /// <summary>
        /// True when the point lies on one of the item's tiles where it is now (its TempPosition).
        /// </summary>
        public bool IsPointOnIsoItem(IsoItemState isoItem, Vector2 screenPoint)
        {
            var camera = IsoCamera();
            if (isoItem == null || camera == null)
            {
                return false;
            }
            var tile = Grid.ScreenToGridPosition(screenPoint, camera);
            var size = isoItem.Config.Size;
            return tile.X >= isoItem.TempPosition.X && tile.X < isoItem.TempPosition.X + size &&
                   tile.Y >= isoItem.TempPosition.Y && tile.Y < isoItem.TempPosition.Y + size;
        }

        private Camera IsoCamera()
        {
            var isometry = SceneLoader.GetLoadedController<IslandIsometryController>();
            return isometry != null ? isometry.SceneRoot.IsoCamera : null;
        }
    }
}
