/*
 * Scene references for a building context menu: title, level and flower texts, plus close, upgrade
 * and collect-coins buttons.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
	public class ContextMenuBuildingsView : MonoBehaviour
	{
		public TextMeshProUGUI TitleText;
		public TextMeshProUGUI LevelText;
		public TextMeshProUGUI FlowersText;

		public Button CloseButton;
		public Button UpgradeButton;
		public Button CollectCoinsButton;
	}
}
