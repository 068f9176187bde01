/*
 * Adds a button highlight effect, through the sprite effect factory, to the game object of the
 * highscore screen's island button.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;

namespace Alsanor.Adv5.Tutorial {
    public class ShowBackToIslandHighlightCommand : ICommand {

        [Inject]
        public SceneHighscoreController SceneHighscoreController { private get; set; }

        public void Execute() {
            SpriteEffectFactory.AddButtonHighlight(
                SceneHighscoreController.SceneRoot.IslandButton.gameObject
            );
        }
    }
}
