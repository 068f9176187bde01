/*
 * Only for the pinch-to-zoom tutorial scene on its first play, this command loads the gesture
 * overlay scene additively and draws it above the hidden-object UI. It plays the pinch animation
 * and hides it after the first touch or left mouse press. Any other scene gets an empty coroutine,
 * so the caller continues at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// On the first round of the pinch-to-zoom tutorial scene, shows the pinch gesture over the
	/// scene until the player touches the screen, before the round starts.
	/// </summary>
	public class TryStartPinchToZoomTutorialCommand : ICommandAsync
	{
		[Inject]
		public HiddenObjectSession HiddenObjectSession { private get; set; }

		[Inject]
		public HiddenObjectUIController HiddenObjectUIController { private get; set; }

		[Inject]
		public SceneLoader SceneLoader { private get; set; }

		public IEnumerator Execute()
		{
			var scene = HiddenObjectSession.Scene;
			if (scene.Id != HiddenObjectTutorialConstants.PinchToZoomTutorialScene || scene.TimesPlayed > 0)
			{
				return Coroutines.Coroutines.Empty();
			}

			// The controller is kept in a local variable because the later steps are lambdas that
			// run only after the load has produced it.
			SceneGesturesController gestureController = null;
			return SceneLoader
				.Load<SceneGesturesController>(typeof(SceneGesturesRoot), LoadSceneMode.Additive, true)
				.ContinueWith(controller => gestureController = controller)
				.ContinueWith(() => gestureController.Init(HiddenObjectUIController.SceneRoot.Canvas.sortingOrder + 1))
				.ContinueWith(() => gestureController.ShowPinchToZoom())
				.ContinueWith(() => WaitForInput())
				.ContinueWith(() => gestureController.HideAll());
		}

		private static IEnumerator WaitForInput()
		{
			// Checked once per frame. Any touch, or a held left button when a mouse is present,
			// ends the wait.
			while (Input.touchCount == 0 && !(Input.mousePresent && Input.GetMouseButton(0)))
			{
				yield return null;
			}
		}
	}
}
