/*
 * Scene root for the island map, paired with IslandMapController. It lists the content, tooltips
 * and UI scenes as its sub-scenes.
 */
using System;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandMapRoot: SceneRoot<IslandMapRoot, IslandMapController>
    {
        public override Type[] GetSubScenes()
        {
            return  new []
            {  
                typeof(IslandMapContentRoot),
                typeof(IslandMapTooltipsRoot),
                typeof(IslandMapUIRoot)
            };
        }
    }
}
