/*
 * Upgrade tooltip view holding two buttons, of which the controller shows one.
 */
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
	public class UpgradeAvailableTooltipView : IslandTooltipView
	{
		public Button AllMaterialsAvailableButton;
		public Button FinishConstructionButton;
	}
}
