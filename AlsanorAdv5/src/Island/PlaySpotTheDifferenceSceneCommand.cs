/*
 * Starts the spot-the-difference minigame for a given scene id and tier. Execute reads the scene
 * config and the current scene index straight away. It then chains showing the loading screen,
 * hiding the HUD, loading the minigame scene and initialising its controller, each step starting
 * after the one before it ends.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Services.SpotTheDifference;
using Alsanor.Adv5.SpotTheDifference;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class PlaySpotTheDifferenceSceneCommand : ICommand
    {
        private readonly string sceneId;
        private readonly int tier;
        
        [Inject]
        public SceneLoader SceneLoader { private get; set; }
        [Inject]
        public SceneConfigService SceneConfigService { private get; set; }
        [Inject]
        public HudController HudController { private get; set; }
        [Inject]
        public LoadingController LoadingController { private get; set; }
        [Inject]
        public SpotTheDifferenceConfigService SpotTheDifferenceConfigService { private get; set; }
        [Inject]
        public SpotTheDifferenceStateService SpotTheDifferenceStateService { private get; set; }

        public PlaySpotTheDifferenceSceneCommand(string sceneId, int tier)
        {
            this.sceneId = sceneId;
            this.tier = tier;
        }

        public void Execute()
        {
            var scene = SceneConfigService.GetConfig(sceneId);
            // Read before the chain starts, so this is the index current when Execute is called,
            // not when loading finishes.
            var sceneIndex = SpotTheDifferenceStateService.GetCurrentSceneIndex();
            // If the scene loader yields no controller, the chain ends with an empty coroutine and
            // the tier config is never looked up.
            LoadingController.Display()
                .ContinueWith(() => HudController.Hide())
                .ContinueWith(() => SceneLoader.Load<SpotTheDifferenceController>(typeof(SpotTheDifferenceRoot)))
                .ContinueWith(controller => controller == null ? Coroutines.Coroutines.Empty() : controller.Init(scene, SpotTheDifferenceConfigService.GetTierConfig(tier), sceneIndex))
                .StartAndCatch();
        }
    }
}
