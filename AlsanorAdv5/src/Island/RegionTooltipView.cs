/*
 * Region tooltip view exposing two buttons for its controller to wire.
 */
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
	public class RegionTooltipView : IslandTooltipView
	{
		public Button AllMaterialsAvailableButton;
		public Button InstantUnlockButton;
	}
}
