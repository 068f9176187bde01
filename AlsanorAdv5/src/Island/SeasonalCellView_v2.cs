/*
 * Holds the UI references the seasonal cell controller fills: an icon, two images, text for name,
 * points, owned and construction state, and a button with its image and label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
	public class SeasonalCellView_v2 : MonoBehaviour, ICellView
	{
		public Image Icon;
		public TextMeshProUGUI PointsText;
		public TextMeshProUGUI Name;
		public Image Image;
		public Button Button;
		public Image ButtonImage;
		public TextMeshProUGUI ButtonText;
		public TextMeshProUGUI ConstructionText;
		public TextMeshProUGUI OwnedText;
	}
}
