using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// The photobook tutorial's window: a speech bubble with its text over the background, which
	/// waits for a tap anywhere.
	/// </summary>
	public class FunnelPhotobookController : SceneController<FunnelPhotobookController, PhotobookTutorialRoot>
	{
		private static readonly int FadeInTrigger = Animator.StringToHash("fadein");
		private static readonly int FadeOutTrigger = Animator.StringToHash("fadeout");

		/// <summary>
		/// Shows the text and finishes at the next tap; the bubble then fades out.
		/// </summary>
		public IEnumerator ShowAndAwaitTap(string locaKey)
		{
			var tapped = new WaitForCompletion();
			System.Action<PointerEventData> onTap = _ => tapped.Complete();
			SceneRoot.BubbleText.text = LocalisationService.GetText(locaKey);
			SceneRoot.Background.gameObject.SetActive(true);
			SceneRoot.BubbleAnimator.SetTrigger(FadeInTrigger);
			SceneRoot.PointerListener.onClick.AddListener(onTap);
			yield return tapped.Await();
			SceneRoot.PointerListener.onClick.RemoveListener(onTap);
			SceneRoot.BubbleAnimator.SetTrigger(FadeOutTrigger);
			SceneRoot.Background.gameObject.SetActive(false);
		}
	}
}
