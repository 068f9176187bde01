/*
 * Base cell view shared by dot and level cells, with texts, two bars and focus points.
 */
using UnityEngine;
using TMPro;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Landmark
{
	public abstract class SequenceView : MonoBehaviour, ICellView
	{
		public TextMeshProUGUI Title;
		public TextMeshProUGUI FlowerText;

		public BarView Bar1;
		public BarView Bar2;

		public Transform[] FocusPoints;
	}
}
