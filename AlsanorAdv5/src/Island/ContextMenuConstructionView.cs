/*
 * Scene references for a construction context menu: title, completion label, timer panel with
 * diamond and timer texts, cancel and speed-up buttons, and speed-up animator.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
	public class ContextMenuConstructionView : MonoBehaviour
	{
		public TextMeshProUGUI TitleText;
		public TextMeshProUGUI CompleteButtonText;
		public GameObject TimerPanel;
		public TextMeshProUGUI DiamondsText;
		public TextMeshProUGUI TimerText;

		public Button CancelButton;
		public Button SpeedupButton;

		public Animator SpeedupAnimator;
	}
}
