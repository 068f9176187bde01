/*
 * Holds the inspector references for one card in the seasonal collection list.
 * SeasonalScrollListController uses it as the cell template, and SeasonalPopupController reads its
 * Icon and ButtonImage as tutorial targets.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
	public class SeasonalCellView : MonoBehaviour, ICellView
	{
		public Image                Icon;
		public TextMeshProUGUI      PointsText;
		public TextMeshProUGUI      Name;
		public IsoItemUIView        IsoItemUiView;
		public Button               Button;
		public Image                ButtonImage;
		public TextMeshProUGUI      ButtonText;
		public TextMeshProUGUI      ConstructionText;
		public TextMeshProUGUI      OwnedText;
	}
}
