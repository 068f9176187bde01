/*
 * Drink view for drinks from other players, adding a tap button, the sender panel, expiry text and
 * normal and alert text colors.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Cafe
{
	public class ReceivedDrinkView : DrinkView
	{
		public Button DrinkButton;
		public DrinkUserInfoView DrinkUserInfoView;
		public TextMeshProUGUI ExpiresInTxt;
		[Header("Colors")]
		public Color NormalTextColor;
		public Color AlertTextColor;
	}
}
