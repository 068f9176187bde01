using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Dialogues;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// The hidden-object scene's entry point: binds the round's services (HiddenObjectContext),
	/// starts the session on the player's scene, loads the sub-scenes, then lays the scene out,
	/// gets the scene's dialogues and their characters (a round plays on without them), drops the
	/// loading screen, plays the dialogue before the round and waits for the tap to start. The UI's
	/// pause button and a return from the background pause the round. The pause menu and the
	/// end-of-round animations, deferred sub-scenes, are hidden once they are in, until they show.
	/// </summary>
	public class HiddenObjectController : SceneController<HiddenObjectController, HiddenObjectRoot, HiddenObjectContext>
	{
		[Inject]
		public HiddenObjectSession Session { private get; set; }

		[Inject]
		public LifeCycleService LifeCycleService { private get; set; }

		private static readonly NLog.Log Log = NLog.Log.Logger<HiddenObjectController>();

		/// <summary>
		/// The session starts before base.Init, so the sub-scenes read the scene while they
		/// initialize.
		/// </summary>
		public IEnumerator Init(SceneState scene)
		{
			Session.Init(scene);
			return base.Init();
		}

		public override IEnumerator ChildrenInitialized()
		{
			return Coroutines.Coroutines.Empty()
				.ContinueWith(() => SceneLoader.GetLoadedController<HiddenObjectSceneController>().PrepareScene())
				.ContinueWith(() => InjectionService.Inject(new PreloadDialogueResourcesHOCommand(Session.Scene)).Execute()
					.Catch(exception => Log.Warn("The scene's dialogues could not be loaded: " + exception.Message)))
				.ContinueWith(() => InjectionService.Inject(new HideLoadingScreenCommand()).Execute())
				.ContinueWith(() => InjectionService.Inject(new ShowDialogueBeforeHOCommand()).Execute())
				.ContinueWith(() => InjectionService.Inject(new TapToStartSceneCommand()).Execute())
				.ContinueWith(() =>
				{
					SceneLoader.GetLoadedController<HiddenObjectUIController>().SceneRoot.PauseButton.onClick.AddListener(PauseGameplay);
					LifeCycleService.OnReturnFromBackground += PauseGameplay;
				});
		}

		protected override void DeferredSubScenesInitialized()
		{
			SceneLoader.GetLoadedController<HiddenObjectPauseController>().SceneRoot.gameObject.SetActive(false);
			SceneLoader.GetLoadedController<SceneCompleteController>().SceneRoot.gameObject.SetActive(false);
		}

		public override void Dispose()
		{
			LifeCycleService.OnReturnFromBackground -= PauseGameplay;
			base.Dispose();
		}

		private void PauseGameplay()
		{
			InjectionService.Inject(new PauseHiddenObjectGameplayCommand()).Execute();
		}
	}
}
