/*
 * Holds a tray's spots; DrinkTrayController queues them in this array order on Init.
 */
using UnityEngine;

namespace Alsanor.Adv5.Cafe
{
	public class DrinkTrayView : MonoBehaviour
	{
		public DrinkSpotView[] DrinkSpots;
	}
}
