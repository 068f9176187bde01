/*
 * Holds inspector references for the seasonal progress bar. SeasonalPopupController sets its
 * sprite, colors, fills, particles and texts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
	public class SeasonalProgressBarView : MonoBehaviour
	{
		public Image            Icon;
		public Image            BarBeginning;
		public Image            BarFill;
		public Image            BarFillExpected;
		public ParticleSystem   ParticleSystem;
		public TextMeshProUGUI  AmountText;
		public TextMeshProUGUI  FlowersText;
	}
}
