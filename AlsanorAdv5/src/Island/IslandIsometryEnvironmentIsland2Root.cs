/*
 * Root for island two. It supplies Island_2 to the default controller and destroys the controller
 * by its own runtime type.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class IslandIsometryEnvironmentIsland2Root : IslandIsometryEnvironmentIslandDefaultRoot
    {
        public override IslandId IslandId => IslandId.Island_2;
        protected override void DestroyController()
        {
            DestroyController(this.GetType());
        }
    }
}
