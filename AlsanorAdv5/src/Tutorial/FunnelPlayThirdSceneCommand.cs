/*
 * Runs its steps as one coroutine chain that Execute starts with StartAndCatch and does not wait
 * on. The chain blocks touch, loads the spotlight and speech bubble scenes, shows both over the
 * island's play button, waits for a tap on it, then tears everything down. LoadDependencies must
 * finish before the spotlight step, because the later lambdas read the two fields it sets.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// The funnel's way on to the third scene, once the second has both its clues: a spotlight and a
	/// speech bubble on the island's play button, whose tap (the button's own job) opens the scenes.
	/// Touch is blocked until that tap.
	/// </summary>
	public class FunnelPlayThirdSceneCommand : ICommand
	{
		public const string TextKey = "tutorial.play_third_scene";
		/// <summary>
		/// The bubble's arrow tip sits 150 units above the button's canvas position.
		/// </summary>
		private static readonly Vector3 SpeechBubbleOffset = new Vector3(0f, 150f, 0f);

		[Inject] public InjectionService InjectionService { private get; set; }
		[Inject] public SceneLoader SceneLoader { private get; set; }
		[Inject] public IslandUIController IslandUIController { private get; set; }

		private SpotlightController spotlightController;
		private SpeechBubbleController speechBubbleController;

		public void Execute()
		{
			// The button's position is read inside each step's lambda when that step runs, not
			// here.
			var button = IslandUIController.SceneRoot.PlayButton.Button;
			var camera = IslandUIController.SceneRoot.Canvas.worldCamera;
			InjectionService.Inject(new BlockTouchCommand()).Execute()
				.ContinueWith(() => LoadDependencies())
				.ContinueWith(() => spotlightController.ShowAsync(
					spotlightController.WorldToSpotlightPos(button.transform.position, camera), FunnelConstants.ButtonSpotlightSize))
				.ContinueWith(() => speechBubbleController.FadeIn(TextKey,
					speechBubbleController.SceneRoot.Canvas.WorldToCanvasWorldSpace(button.transform.position, camera) + SpeechBubbleOffset,
					SpeechBubbleArrowPosition.BottomRight))
				.ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand(button)).Execute())
				.ContinueWith(() =>
				{
					speechBubbleController.FadeOut();
					spotlightController.Hide();
					InjectionService.Inject(new UnblockTouchCommand()).Execute();
					// Replays the tap that the overlay took, so the button does its own job after
					// touch is unblocked.
					button.onClick.Invoke();
				})
				.StartAndCatch();
		}

		private IEnumerator LoadDependencies()
		{
			// Each controller is stored as soon as its scene loads, and the bubble scene loads
			// only after the spotlight's.
			return SceneLoader.Load<SpotlightController>(typeof(SpotlightRoot), LoadSceneMode.Additive, true)
				.ContinueWith(controller => spotlightController = controller)
				.ContinueWith(() => SceneLoader.Load<SpeechBubbleController>(typeof(SpeechBubbleRoot), LoadSceneMode.Additive, false))
				.ContinueWith(controller => speechBubbleController = controller);
		}
	}
}
