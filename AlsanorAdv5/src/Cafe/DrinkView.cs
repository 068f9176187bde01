/*
 * Shared inspector references for a bar drink: animator, layout element, drink and reflection
 * images, the drink rect, the reward origin and timer text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Cafe
{
	public class DrinkView : MonoBehaviour
	{
		public Animator Animator;
		public LayoutElement LayoutElement;
		public Image DrinkImage;
		public Image DrinkReflectionImage;
		public RectTransform DrinkRectTransform;
		public RectTransform DooberOrigin;
		public TextMeshProUGUI TimerTxt;
	}
}
