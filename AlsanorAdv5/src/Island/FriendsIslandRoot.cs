/*
 * Scene root for a friend's island; it keeps an IslandViewConfig reference and, in a fresh array
 * on each GetSubScenes call, lists six sub-scene roots: construction, isometry, environment,
 * context menu, HUD and the friend island UI.
 */
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;

namespace Alsanor.Adv5.Island
{
    public class FriendsIslandRoot : SceneRoot<FriendsIslandRoot, FriendsIslandController>
    { 
        public IslandViewConfig IslandViewConfig;

        public override Type[] GetSubScenes()
        {
            return new[]
            {
                typeof(IslandConstructionRoot),
                typeof(IslandIsometryRoot),
                typeof(IslandIsometryEnvironmentIsland1Root),
                typeof(IslandContextMenuRoot),
                typeof(HudRoot),
                typeof(FriendsIslandUIRoot)
            };
        }
    }
}
