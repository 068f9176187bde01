/*
 * Component that groups the parts of one item-name entry: its backgrounds, label, off-screen text
 * color and animation hooks.
 */
using Alsanor.Adv5.Core;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.HiddenObject
{
	public class ItemNameView : MonoBehaviour {

		public Image BackgroundImage;
		public Image ClueBackground;
		public TextMeshProUGUI NameText;
		public Color ItemOffScreenTextColor;
		public Animator Animator;
		public AnimationEventDispatcher AnimationEventDispatcher;
	}
}
