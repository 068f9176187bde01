/*
 * Holds the references used to show an energy cost label.
 */
using UnityEngine;

namespace Alsanor.Adv5.SceneBrowser {
	using TMPro;

	public class EnergyCostView : MonoBehaviour
	{
		public TextMeshProUGUI CostText;
		public CanvasGroup     CanvasGroup;
	}

}
