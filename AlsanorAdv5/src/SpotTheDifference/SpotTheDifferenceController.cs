/*
 * Top-level controller for the mode. Init hands the chosen scene and tier to the shared session
 * and scoring before the base initialisation runs. Once the child scenes are ready, it runs a
 * fixed chain: prepare the scene, hide the loading screen, then tap-to-start. Only after that does
 * it attach a return-from-background handler that pauses gameplay, and Dispose detaches it again.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class SpotTheDifferenceController : SceneController<SpotTheDifferenceController,
                                                               SpotTheDifferenceRoot,
                                                               SpotTheDifferenceContext>
    {
        [Inject] public SpotTheDifferenceSession Session { get; set; }

        [Inject] public SceneScoring SceneScoring { get; set; }
        
        [Inject] public LifeCycleService LifeCycleService { get; set; }

        public IEnumerator Init(SceneConfig scene,
                                SpotTheDifferenceTierConfig tierConfig,
                                int sceneIndex)
        {
            // Done before base.Init so both configs are in place for whatever it initialises; the
            // scene controller's own Init reads Session.SceneConfig.
            Session.Init(scene, tierConfig);
            SceneScoring.Init(tierConfig, sceneIndex);
            return base.Init();
        }
        
        public override void Dispose()
        {
            LifeCycleService.OnReturnFromBackground -= PauseGameplay;
            base.Dispose();
        }

        public override IEnumerator ChildrenInitialized()
        {
            return Coroutines.Coroutines.Empty()
                .ContinueWith(() => InjectionService.Inject<PrepareSceneCommand>(new PrepareSceneCommand()).Execute())
                .ContinueWith(() => InjectionService.Inject<HideLoadingScreenCommand>(new HideLoadingScreenCommand()).Execute())
                .ContinueWith(() => InjectionService.Inject<TapToStartSceneCommand>(new TapToStartSceneCommand()).Execute())
                .ContinueWith(() => LifeCycleService.OnReturnFromBackground += PauseGameplay);
        }
        
        private void PauseGameplay()
        {
            InjectionService.Inject<PauseSpotTheDifferenceGameplayCommand>(
                new PauseSpotTheDifferenceGameplayCommand()).Execute();
        }
    }
}
