/*
 * Tutorial step that logs and then disables the scene chest picker, the reverse of the
 * enable-chests command.
 */
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;

namespace Alsanor.Adv5.Tutorial {

    public class DisableSceneChestsCommand : ICommand {

        private readonly Log Log = Log.Logger<DisableSceneChestsCommand>();

        [Inject]
        public SceneChestPicker SceneChestPicker { private get; set; }

        public void Execute() {
            Log.Info("funnel: disable scene chests");
            SceneChestPicker.Disable();
        }
    }
}
