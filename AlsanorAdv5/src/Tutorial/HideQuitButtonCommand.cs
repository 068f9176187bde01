/*
 * Delegates entirely to the hidden-object pause controller; the command keeps no state of its own.
 */
using NLog;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;

namespace Alsanor.Adv5.Tutorial {
    /// Hides the quit button in the pause menu
    public class HideQuitButtonCommand : ICommand {

        [Inject]
        public HiddenObjectPauseController HiddenObjectPauseController { private get; set; }

        public void Execute() {
            this.HiddenObjectPauseController.HideQuitButton();
        }
    }
}
