/*
 * Switches the starbox tutorial between its two steps and shows each step's localised speech
 * bubble text.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
	public class StarboxTutorialController : SceneController<StarboxTutorialController, StarboxTutorialRoot>
	{
		private const string AnimatorFadeInTrigger = "fadein";

		public void ActivateStep1()
		{
			// Deactivates the other step first, so only one step's canvas group is active.
			SceneRoot.SecondStepCanvasGroup.gameObject.SetActive(false);
			SceneRoot.FirstStepCanvasGroup.gameObject.SetActive(true);
		}

		public void ActivateStep2()
		{
			SceneRoot.FirstStepCanvasGroup.gameObject.SetActive(false);
			SceneRoot.SecondStepCanvasGroup.gameObject.SetActive(true);
		}

		public void ShowFirstStepMessage(string key)
		{
			// The trigger hash is computed from the fadein name on each call.
			SceneRoot.FirstStepSpeechBubbleView.Animator.SetTrigger(Animator.StringToHash(AnimatorFadeInTrigger));
			SceneRoot.FirstStepSpeechBubbleView.Text.text = LocalisationService.GetText(key);
		}

		public void ShowSecondStepMessage(string key)
		{
			SceneRoot.SecondStepSpeechBubbleView.Animator.SetTrigger(Animator.StringToHash(AnimatorFadeInTrigger));
			SceneRoot.SecondStepSpeechBubbleView.Text.text = LocalisationService.GetText(key);
		}
	}
}
