/*
 * Passes the spotlight canvas's sorting order plus one to the context menu's funnel customisation,
 * so the menu sorts above the spotlight; a spotlight order of 10 gives 11.
 */
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.Tutorial {

    /// Customises appearance the context menu for the new player funnel
    public class CustomiseTutorialContextMenuCommand : ICommand {

        [Inject]
        public IslandContextMenuController IslandContextMenuController { private get; set; }

        [Inject]
        public SpotlightController SpotlightController { private get; set; }

        public void Execute() {
            IslandContextMenuController.CustomiseForFunnel(
                this.SpotlightController.SceneRoot.Canvas.sortingOrder + 1
            );
        }

    }
}
