/*
 * Holds the bar scene's inspector references that BarController reads: buttons, the two drink
 * prefabs, the received-drinks parent with its layout group, the scroll rect, tray, online text
 * and spawn pool. It declares the drink selector and tip shop as sub-scenes, which the controller
 * later fetches as loaded controllers.
 */
using System;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe
{
	public class BarRoot : PopupSceneRoot<BarRoot, BarController>
	{
		public Button TipShopButton;
		public Button DrinkSelectorButton;
		public DrinkView GiftedDrinkPrefab;
		public DrinkView ReceivedDrinkPrefab;

		public Transform ReceivedDrinksParent;
		public HorizontalLayoutGroup ReceivedDrinksParentLayoutGroup;
		public DrinkHistoryButtonView DrinkHistoryButtonView;
		public DrinkLibrary DrinkLibrary;
		public ScrollRect ScrollRect;
		public DrinkTrayView DrinkTray;
		public TextMeshProUGUI MembersOnlineText;
		/// <summary>
		/// Keeps values that were saved under the older lowercase field name.
		/// </summary>
		[FormerlySerializedAs("drinkViewPool")]
		public SpawnPool DrinkViewPool;

		public override Type[] GetSubScenes()
		{
			return new[] {typeof(DrinkSelectorRoot), typeof(TipShopRoot)};
		}
	}
}
