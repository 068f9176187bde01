/*
 * Holds the island context menu's panel and one view per kind of menu content as public fields set
 * on the scene root. The generic arguments pair this root with IslandContextMenuController.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class IslandContextMenuRoot : SceneRoot<IslandContextMenuRoot, IslandContextMenuController>
    {
        public UnityEngine.RectTransform Panel;
        public ContextMenuDecorationsView DecorationsView;
        public ContextMenuBuildingsView BuildingsView;
        public ContextMenuPlacementView PlacementView;
        public ContextMenuMovementView MovementView;
        public ContextMenuClearView ClearView;
        public ContextMenuClearShrubsView ClearShrubsView;
        public ContextMenuTimerView TimerView;
        public ContextMenuConstructionView ConstructionView;
        public ContextMenuRegionView RegionView;
        public ContextMenuLandmarksView LandmarksView;
        public ContextMenuAviaryView AviaryView;
    }
}
