/*
 * Scene root with the landmark tutorial's touch listener, label, speech bubble and content panel.
 */
using Alsanor.Adv5.Core;
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.Tutorial
{
	public class LandmarkTutorialRoot : SceneRoot<LandmarkTutorialRoot, LandmarkTutorialController>
	{
		public PointerListener TouchListener;
		public TextMeshProUGUI label;
		public SpeechBubbleView speechbubble;
		public RectTransform content;
	}
}
