using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// The funnel's speech bubbles and their backgrounds: one bubble shown at a time, with its text,
	/// over one background.
	/// </summary>
	public class FunnelSpeechBubbleController : SceneController<FunnelSpeechBubbleController, FunnelSpeechBubbleRoot>
	{
		private static readonly int FadeInTrigger = Animator.StringToHash("fadein");
		private static readonly int FadeOutTrigger = Animator.StringToHash("fadeout");

		/// <summary>
		/// Shows the bubble of the index with the text, and the background of its index; the other
		/// bubbles fade out and the other backgrounds hide.
		/// </summary>
		public void Show(int bubble, string locaKey, int background)
		{
			for (var i = 0; i < SceneRoot.SpeechBubbles.Length; i++)
			{
				SceneRoot.SpeechBubbles[i].Animator.SetTrigger(i == bubble ? FadeInTrigger : FadeOutTrigger);
			}

			SceneRoot.SpeechBubbles[bubble].Text.text = LocalisationService.GetText(locaKey);
			for (var i = 0; i < SceneRoot.Backgrounds.Length; i++)
			{
				SceneRoot.Backgrounds[i].alpha = i == background ? 1f : 0f;
			}
		}

		public void HideAll()
		{
			foreach (var bubble in SceneRoot.SpeechBubbles)
			{
				bubble.Animator.SetTrigger(FadeOutTrigger);
			}

			foreach (var background in SceneRoot.Backgrounds)
			{
				background.alpha = 0f;
			}
		}
	}
}
