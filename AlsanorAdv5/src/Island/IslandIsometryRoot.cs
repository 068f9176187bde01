using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The isometric island: its camera, the area the camera may pan over, the container of the
    /// island's background, the selection grid, the root the iso item views are made under, and
    /// the receivers of the touches on the island, its own and the storage's while the storage is
    /// open.
    /// </summary>
    public class IslandIsometryRoot : SceneRoot<IslandIsometryRoot, IslandIsometryController>
    {
        public Camera IsoCamera;
        public BoxCollider2D InteractionBoundary;
        public Transform BackgroundContainer;
        public SelectionView SelectionView;
        public IsoItemsRoot IsoItemsRoot;
        public TouchInteractionReceiver TouchInteractionReceiver;
        public TouchInteractionReceiver StorageTouchInteractionReceiver;
    }
}
