/*
 * Storage tooltip view holding the single button that opens storage.
 */
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
	public class StorageTooltipView : IslandTooltipView
	{
		public Button StorageButton;
	}
}
