/*
 * Adjusts the highscore screen for the tutorial: after logging, it has the highscore controller
 * prepare itself for the funnel and then switches off the HUD.
 */
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Hud;

namespace Alsanor.Adv5.Tutorial {
    public class CustomiseTutorialHighscoreScreenCommand : ICommand {

        private readonly Log Log = Log.Logger<CustomiseTutorialHighscoreScreenCommand>();

        [Inject]
        public SceneHighscoreController SceneHighscoreController { private get; set; }

        [Inject]
        public HudController HudController { private get; set; }

        public void Execute() {
            Log.Info("funnel: customise highscore screen");
            HideButtons();
            HideEnergyBar();
        }

        private void HideButtons() {
            SceneHighscoreController.PrepareForFunnel();
        }

        /// <summary>
        /// The whole HUD root object is deactivated, so every element under it is hidden along with
        /// the energy bar.
        /// </summary>
        private void HideEnergyBar() {
            HudController.SceneRoot.gameObject.SetActive(false);
        }
    }
}
