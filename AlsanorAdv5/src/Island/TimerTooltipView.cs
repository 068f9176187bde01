/*
 * Timer tooltip view fields: time text, running and finished buttons, timer panel and progress
 * fill.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
	public class TimerTooltipView : IslandTooltipView
	{
		public TMPro.TextMeshProUGUI TimeLeftText;
		public Button TimerRunningButton;
		public Button TimerFinishedButton;
		public GameObject TimerPanel;
		public Image ProgressImage;
	}
}
