/*
 * Component holding a speech bubble's rect, animator, text, four corner arrows, icon and the
 * advisor icon sprites.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Adv5.Tutorial
{
	public class SpeechBubbleView : MonoBehaviour
	{
		public RectTransform RectTransform;
		public Animator Animator;
		public TextMeshProUGUI Text;
		public Image TopLeftArrow;
		public Image TopRightArrow;
		public Image BottomLeftArrow;
		public Image BottomRightArrow;
		public Image Icon;
		public Sprite[] AdvisorIcons;
	}
}
