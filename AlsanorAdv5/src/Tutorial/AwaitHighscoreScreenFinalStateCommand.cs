/*
 * Tutorial step that returns the highscore controller's own await sequence unchanged, so the
 * tutorial waits on whatever that sequence waits for before moving on.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial {
    public class AwaitHighscoreScreenFinalStateCommand : ICommandAsync {

        [Inject]
        public SceneHighscoreController SceneHighscoreController { private get; set; }

        public IEnumerator Execute() {
            IEnumerator sequence = SceneHighscoreController.AwaitHighscoreSequence();
            return sequence;
        }
    }
}
