/*
 * Defines cafe screen and drink display states, plus a sub-scene contract that adds coroutine
 * display, deactivation, directional transitions and camera assignment to scene control.
 */
namespace Alsanor.Adv5.Cafe {
	public enum CafeScreenType {
		Log = 0,
		Bar = 1,
		Events = 2,
		League = 3,
	}

	public enum DrinkViewState {
		Serving = 0,
		Served = 1,
		Consuming = 2,
		Expired = 3,
		ShownOnce = 4,
	}

	public interface ICafeSubScene : Alsanor.Adv5.Core.ISceneController, System.IDisposable {
		System.Collections.IEnumerator Display();

		void Deactivate();

		void TransitionIn(int direction);

		void TransitionOut(int direction);

		void AssignCamera(UnityEngine.Camera sceneRootCafeCamera);
	}
}
