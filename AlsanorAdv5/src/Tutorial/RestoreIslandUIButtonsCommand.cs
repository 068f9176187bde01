/*
 * Undoes SwapIslandUICommand: unloads the additive tutorial UI scene, then shows the regular
 * island UI canvas again.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;

namespace Alsanor.Adv5.Tutorial {
    public class RestoreIslandUIButtonsCommand : ICommand {

        [Inject] public IslandUIController IslandUIController { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }

        public void Execute() {
            SceneLoader.Unload(typeof(FunnelIslandUIRoot));
            IslandUIController.ShowCanvas();
        }
    }
}
