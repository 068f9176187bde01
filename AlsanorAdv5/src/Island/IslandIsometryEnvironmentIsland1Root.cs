/*
 * Scene root for the first island. Its serialized references are read by
 * IslandIsometryEnvironmentIsland1Controller for the shared environment and the five static item
 * views. RequireComponent keeps a SharedIsometryEnvironmentView on the same GameObject.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    [RequireComponent(typeof(SharedIsometryEnvironmentView))]
    public class IslandIsometryEnvironmentIsland1Root : SceneRoot<IslandIsometryEnvironmentIsland1Root, IslandIsometryEnvironmentIsland1Controller>
    {
        public SharedIsometryEnvironmentView SharedIsometryEnvironmentView;
        public IsometryVisitFriendsBoatView IsometryVisitFriendsBoatView;
        public IsoItemView StorageCargoShipView;
        public IsometryPlaneView IsometryPlaneView;
        public IsometryMailboxView IsometryMailboxView;
        public IsoItemView DailyLoginBonusTruckView;
    }
}
