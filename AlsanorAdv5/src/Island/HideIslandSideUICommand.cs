using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Hides the buttons along the island's sides (shop, play, storage...) while a tutorial shows
    /// something on the island itself. Unlike HideIslandUICommand it registers no block, so the next
    /// ShowIslandUICommand brings them back.
    /// </summary>
    public class HideIslandSideUICommand : ICommand
    {
        [Inject] public SceneLoader SceneLoader { private get; set; }

        public void Execute()
        {
            var islandUIController = SceneLoader.GetLoadedController<IslandUIController>();
            if (islandUIController != null)
            {
                islandUIController.HideUi();
            }
        }
    }
}
