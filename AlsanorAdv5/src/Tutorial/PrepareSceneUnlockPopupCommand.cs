/*
 * Turns on the investigate glow in the scene unlock popup by calling ShowInvestigateGlow.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.Tutorial {

    public class PrepareSceneUnlockPopupCommand : ICommand {

        [Inject] public SceneUnlockPopupController SceneUnlockPopupController { private get; set; }

        public void Execute() {
            SceneUnlockPopupController.ShowInvestigateGlow();
        }
    }
}
