using Alsanor.Adv5.Adventure;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.SceneBrowser
{
    /// <summary>
    /// Plays a scene chosen in the scene browser: behind the loading screen, the scene's root
    /// replaces every open scene and is started on the player's state of that scene; an adventure
    /// scene's root is started on its config, as the adventure start starts it.
    /// </summary>
    public class PlaySceneCommand : ICommand
    {
        private readonly SceneConfig config;

        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public SceneStateService SceneStateService { private get; set; }
        [Inject] public LoadingController LoadingController { private get; set; }

        public PlaySceneCommand(SceneConfig config)
        {
            this.config = config;
        }

        public void Execute()
        {
            if (config.IsAdventureScene())
            {
                LoadingController.Display(false)
                    .ContinueWith(() => SceneLoader.Load<AdventureController>(typeof(AdventureRoot), LoadSceneMode.Single, true))
                    .ContinueWith(controller => controller.Init(config))
                    .StartAndCatch();
                return;
            }

            var scene = SceneStateService.GetScene(config.SceneId);
            LoadingController.Display(false)
                .ContinueWith(() => SceneLoader.Load<HiddenObjectController>(typeof(HiddenObjectRoot), LoadSceneMode.Single, true))
                .ContinueWith(controller => controller.Init(scene))
                .StartAndCatch();
        }
    }
}
