/*
 * Hides the daily login bonus truck by deactivating its view's GameObject, reached through the
 * first island environment's scene root.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;

namespace Alsanor.Adv5.Island
{
    public class HideDailyLoginBonusTruckCommand : ICommand
    {
        [Inject]
        public IslandIsometryEnvironmentIsland1Controller IslandIsometryEnvironmentIsland1Controller { private get; set; }

        public void Execute()
        {
            IslandIsometryEnvironmentIsland1Controller.SceneRoot.DailyLoginBonusTruckView.gameObject.SetActive(false);
        }
    }
}
