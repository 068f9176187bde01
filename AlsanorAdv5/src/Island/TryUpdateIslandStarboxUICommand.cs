/*
 * Refreshes the star box button on the island UI, but only if that UI scene's controller is
 * loaded.
 */
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Adv5.IslandUI;

namespace Alsanor.Adv5.Island
{
    public class TryUpdateIslandStarboxUICommand : ICommand
    {
        public TryUpdateIslandStarboxUICommand()
        {}

        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        public void Execute()
        {
            var islandUIController = SceneLoader.GetLoadedController<IslandUIController>();
            // When the controller is not loaded, nothing happens and nothing is kept for later.
            if (islandUIController != null)
                islandUIController.RefreshButton<StarBoxButtonViewController>();
        }
    }
}
