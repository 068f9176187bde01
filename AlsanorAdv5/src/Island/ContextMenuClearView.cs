/*
 * Scene references the obstacle-clearing controller fills: title, body, button label and cost
 * texts, close and clear buttons, and the confirm animator.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
	public class ContextMenuClearView : MonoBehaviour
	{
		public TextMeshProUGUI TitleText;
		public TextMeshProUGUI BodyText;
		public TextMeshProUGUI ClearButtonText;
		public TextMeshProUGUI CoinsText;

		public Button CloseButton;
		public Button ClearButton;
		public Animator ClearAnimator;
	}
}
