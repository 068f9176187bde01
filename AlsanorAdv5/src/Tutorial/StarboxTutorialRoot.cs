/*
 * Scene references for the starbox tutorial: a touch blocker, plus a canvas group and a speech
 * bubble for each of its two steps.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
	public class StarboxTutorialRoot : SceneRoot<StarboxTutorialRoot, StarboxTutorialController>
	{
		public RectTransform TouchBlocker;

		public CanvasGroup FirstStepCanvasGroup;
		public CanvasGroup SecondStepCanvasGroup;

		public SpeechBubbleView FirstStepSpeechBubbleView;
		public SpeechBubbleView SecondStepSpeechBubbleView;
	}
}
