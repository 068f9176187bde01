/*
 * Scene references for one drink cell; DrinkSlotController dims Image, fades ConfirmCanvasGroup,
 * and toggles ConfirmButton.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Cafe
{
	public class DrinkSlotView : MonoBehaviour, ICellView
	{
		public Image Image;
		public TextMeshProUGUI Name;
		public PointerListener PointerListener;
		public CanvasGroup ConfirmCanvasGroup;
		public Button ConfirmButton;
		public TextMeshProUGUI ConfirmButtonText;
	}
}
