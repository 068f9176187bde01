/*
 * Removes the investigate glow from the scene unlock popup and then closes it, both through the
 * injected popup controller.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.Tutorial {
    public class HideUnlockedScenePopupCommand : ICommand {

        [Inject]
        public SceneUnlockPopupController SceneUnlockPopupController { private get; set; }

        public void Execute() {
            this.SceneUnlockPopupController.HideInvestigateGlow();
            this.SceneUnlockPopupController.Close();
        }
    }
}
