/*
 * Swaps in the tutorial island UI. It hides the regular island canvas, switches the HUD to its
 * Funnel group and returns the additive load of FunnelIslandUIRoot so callers can await it.
 * RestoreIslandUIButtonsCommand reverses this.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.IslandUI;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.Tutorial {
    public class SwapIslandUICommand : ICommandAsync {

        [Inject] public IslandUIController IslandUIController { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public HudController HudController { private get; set; }

        public IEnumerator Execute() {
            IslandUIController.HideCanvas();

            HudController.Display(HudGroupType.Funnel);

            return SceneLoader.Load<FunnelIslandUIController>(typeof(FunnelIslandUIRoot), LoadSceneMode.Additive);
        }
    }
}
