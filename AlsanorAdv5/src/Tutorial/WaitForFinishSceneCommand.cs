/*
 * Yields null repeatedly until the hidden-object session's FinishedScene flag is set, then logs
 * the finished scene's id.
 */
using System.Collections;
using UnityEngine;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;

namespace Alsanor.Adv5.Tutorial {

    public class WaitForFinishSceneCommand : ICommandAsync {

        private readonly Log Log = Log.Logger<WaitForFinishSceneCommand>();

        [Inject]
        public HiddenObjectSession Session { get; set; }

        public IEnumerator Execute() {
            // If the flag never becomes true, the loop keeps yielding and the coroutine never
            // completes.
            while (!this.Session.FinishedScene) {
                yield return null;
            }
            Log.Info("funnel: scene finished: {0}", Session.Scene.Id);
        }
    }
}
