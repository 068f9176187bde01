/*
 * Yields null repeatedly until scene scoring reports IsActive, then logs the scene id. The start
 * is detected through scoring, while the id comes from the session.
 */
using System.Collections;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;

namespace Alsanor.Adv5.Tutorial {

    public class WaitForStartSceneCommand : ICommandAsync {

        private readonly Log Log = Log.Logger<WaitForStartSceneCommand>();

        [Inject]
        public SceneScoring SceneScoring { private get; set; }

        [Inject]
        public HiddenObjectSession Session { private get; set; }

        public IEnumerator Execute() {
            // Checked before the first yield, so if scoring is already active the wait ends
            // without yielding at all.
            while (!this.SceneScoring.IsActive) {
                yield return null;
            }
            Log.Info("funnel: scene started: {0}", Session.Scene.Id);
        }
    }
}
