using System.Collections;
using Alsanor.Adv5.Cliffhanger;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Dialogues;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// An adventure scene: Init takes the scene's config and loads the sub-scenes; once they are
    /// in, the scene is prepared, the loading screen goes and the round starts. Complete ends the
    /// round: the scene's listeners go, the interface hides and the scene is blurred; a scene with
    /// a cliffhanger plays the chapter's cliffhanger video, then the scene unblurs, or stays
    /// blurred behind the dialogue after the cliffhanger where the scene has one; then the island
    /// replaces the scene behind the loading screen.
    /// </summary>
    public class AdventureController : SceneController<AdventureController, AdventureRoot, AdventureContext>
    {
        /// <summary>
        /// The scene played; set by Init before the sub-scenes load.
        /// </summary>
        public SceneConfig sceneConfig;

        private static readonly NLog.Log Log = NLog.Log.Logger<AdventureController>();

        [Inject]
        public LifeCycleService LifeCycleService { private get; set; }

        [Inject]
        public AdventureSession AdventureSession { private get; set; }

        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        [Inject]
        public LoadingController LoadingController { private get; set; }

        public SceneConfig SceneConfig
        {
            get { return sceneConfig; }
        }

        public bool IsCompleted { get; private set; }

        public IEnumerator Init(SceneConfig config)
        {
            sceneConfig = config;
            // A scene checked in test mode is played whether or not the player has reached it.
            if (TestContentUtils.IsInTestMode())
            {
                SceneStateService.Unlock(config.SceneId);
            }

            AdventureSession.Prepare(config);
            return base.Init();
        }

        public override void Dispose()
        {
            LifeCycleService.OnReturnFromBackground -= PauseGameplay;
            base.Dispose();
        }

        /// <summary>
        /// The scene is prepared before the loading screen goes, and the round starts once it is
        /// seen; the pause button and a return from the background pause it.
        /// </summary>
        public override IEnumerator ChildrenInitialized()
        {
            return Coroutines.Coroutines.Empty()
                .ContinueWith(() => SceneLoader.GetLoadedController<AdventurePauseController>().SceneRoot.gameObject.SetActive(false))
                .ContinueWith(() => InjectionService.Inject(new PrepareSceneCommand()).Execute())
                .ContinueWith(() => InjectionService.Inject(new HideLoadingScreenCommand()).Execute())
                .ContinueWith(() => SceneLoader.GetLoadedController<AdventureSceneController>().Completed += OnSceneCompleted)
                .ContinueWith(() => InjectionService.Inject(new StartSceneCommand()).Execute())
                .ContinueWith(() => SceneLoader.GetLoadedController<AdventureUIController>().SceneRoot.PauseButton.onClick.AddListener(PauseGameplay))
                .ContinueWith(() => LifeCycleService.OnReturnFromBackground += PauseGameplay);
        }

        public void Complete()
        {
            IsCompleted = true;
            InjectionService.Inject(new RemoveAdventureSceneListenersCommand()).Execute();
            SceneLoader.GetLoadedController<AdventureUIController>().HideUI();
            InjectionService.Inject(new BlurSceneAfterSceneFinished()).Execute()
                .ContinueWith(() => PlayCliffhanger())
                .ContinueWith(() => InjectionService.Inject(new SetupPostCliffhangerDialogueBackgroundCommand(sceneConfig)).Execute())
                .ContinueWith(() => ShowDialogueAfterCliffhanger())
                .ContinueWith(() => LoadingController.Display(false, 0.2f))
                .ContinueWith(() => SceneLoader.Load<IslandController>(typeof(IslandRoot), LoadSceneMode.Single, false))
                .StartAndCatch();
        }

        /// <summary>
        /// The chapter's cliffhanger video (its stream in the CDN), for a scene that has one.
        /// </summary>
        private IEnumerator PlayCliffhanger()
        {
            if (!sceneConfig.Adventure.HasCliffhanger())
            {
                return Coroutines.Coroutines.Empty();
            }

            return SceneLoader.Load<CliffhangerController>(typeof(CliffhangerRoot), LoadSceneMode.Additive, true)
                .ContinueWith(cliffhanger => cliffhanger
                    .Init(sceneConfig.CliffhangerStreamName() + AssetBundleConstants.CliffhangerVideoExtension, () => { }, false)
                    .ContinueWith(() => AudioService.PauseMusic())
                    .ContinueWith(() => cliffhanger.Play())
                    .ContinueWith(() => AudioService.UnPauseMusic()));
        }

        private IEnumerator ShowDialogueAfterCliffhanger()
        {
            if (!sceneConfig.Adventure.IsDialogueAfterCliffhanger)
            {
                return Coroutines.Coroutines.Empty();
            }

            return InjectionService.Inject(new PreloadDialogueResourcesAdventureCommand(sceneConfig)).Execute()
                .Catch(exception => Log.Warn("The dialogue after the cliffhanger could not be loaded: " + exception.Message))
                .ContinueWith(() => InjectionService.Inject(new ShowDialogueAfterCliffhangerCommand(sceneConfig)).Execute());
        }

        private void OnSceneCompleted()
        {
            InjectionService.Inject(new CompleteAdventureSceneCommand()).Execute();
        }

        private void PauseGameplay()
        {
            if (!IsCompleted)
            {
                InjectionService.Inject(new PauseAdventureGameplayCommand()).Execute();
            }
        }
    }
}
