/*
 * Exposes the seasonal button's HUD view, progress fill image and countdown text to its
 * controller.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.IslandUI
{
	public class SeasonalButtonView : NotificationIslandButtonView
	{
		public SeasonalButtonHudView HudView;
		public Image SeasonProgress;
		public TextMeshProUGUI TimerText;
	}
}
