/*
 * Tutorial step that logs and re-enables the scene chest picker, undoing what the disable-chests
 * command switches off.
 */
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;

namespace Alsanor.Adv5.Tutorial {

    public class EnableSceneChestsCommand : ICommand {

        private readonly Log Log = Log.Logger<EnableSceneChestsCommand>();

        [Inject]
        public SceneChestPicker SceneChestPicker { private get; set; }

        public void Execute() {
            Log.Info("funnel: enable scene chests");
            SceneChestPicker.Enable();
        }
    }
}
