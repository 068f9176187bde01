/*
 * Scene root exposing the landmark tutorial's touch listener, text label, speech bubble and
 * content rectangle to its controller.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.Landmark
{
	public class LandmarkTutorialRoot: Core.SceneRoot<LandmarkTutorialRoot, LandmarkTutorialController>
	{
		public Core.PointerListener TouchListener;
		public TextMeshProUGUI      label;
		public Tutorial.SpeechBubbleView speechbubble;
		public RectTransform content;
		
	}
}
