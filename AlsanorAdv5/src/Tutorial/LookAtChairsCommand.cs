/*
 * Points the island camera at the garden chairs. It converts their grid position to world space
 * aligned to the tile top, raises it by a fixed offset, looks at that point and then zooms.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.Tutorial {
    internal class LookAtChairsCommand : ICommand {

        [Inject] public IslandIsometryController IslandIsometryController { private get; set; }

        public void Execute() {
            var position = Grid.WorldPositionUsingAlignment(FunnelConstants.GardenChairsPosition, 1, Alignment.Top);

            position.y += FunnelConstants.GardenChairsCameraOffsetY;
            IslandIsometryController.LookAt(position);

            IslandIsometryController.Zoom(FunnelConstants.GardenChairsCameraZoom);
        }
    }
}
