/*
 * This command starts a time-attack round. It shows the loading screen, loads the time-attack
 * scene in single mode, and initialises its controller with the config for the fixed scene id
 * "013-02" and the difficulty of tier 0. After that it hides the HUD.
 */
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.TimeAttack
{
    public class PlayTimeAttackCommand : ICommand
    {
        [Inject]
        public LoadingController LoadingController { private get; set; }
        [Inject]
        public SceneLoader SceneLoader { private get; set; }
        [Inject]
        public HudController HudController { private get; set; }
        [Inject]
        public SceneConfigService SceneConfigService { private get; set; }
        [Inject]
        public TimeAttackConfigService TimeAttackConfigService { private get; set; }

        public void Execute()
        {
            // The innermost chain yields the loaded controller, the middle step passes it to Init,
            // and the outer step waits for the HUD to hide. So the HUD is hidden only after Init
            // has been started with both configs.
            Alsanor.Coroutines.Coroutines.ContinueWith(
                Alsanor.Coroutines.Coroutines.ContinueWith(
                    LoadingController.Display().ContinueWith(() => SceneLoader.Load<TimeAttackController>(typeof(TimeAttackRoot), LoadSceneMode.Single, true)),
                    (TimeAttackController controller) => controller.Init(SceneConfigService.GetConfig("013-02"), TimeAttackConfigService.DifficultyConfigAtTier(0))
                ),
                () => HudController.Hide().Await()
            ).StartAndCatch();
        }
    }
}
