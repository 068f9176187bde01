/*
 * Scene references for a decoration context menu: title and flowers texts, plus close, storage and
 * sell buttons.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
	public class ContextMenuDecorationsView : MonoBehaviour
	{
		public TextMeshProUGUI TitleText;
		public TextMeshProUGUI FlowersText;

		public Button CloseButton;
		public Button StorageButton;
		public Button SellButton;
	}
}
