/*
 * Island map scene controller, paired with IslandMapRoot through the generic SceneController base.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandMapController: SceneController<IslandMapController, IslandMapRoot>
    {
    }
}
