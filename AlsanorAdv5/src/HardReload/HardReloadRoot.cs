/*
 * Empty scene root that pairs the hard reload scene with HardReloadController.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.HardReload
{
    public class HardReloadRoot : SceneRoot<HardReloadRoot, HardReloadController>
    {
    }
}
