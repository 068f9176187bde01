/*
 * Video player contract: coroutine init from a URL with a first-frame callback, coroutine play,
 * and hide.
 */
namespace Alsanor.Adv5.Cliffhanger {
	public interface IVideoPlayer {
		System.Collections.IEnumerator Init(string url, System.Action onFirstFrame, bool letterboxing);

		System.Collections.IEnumerator Play();

		void Hide();
	}
}
