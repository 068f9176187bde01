/*
 * Empty component marking one spot on a drink tray; only its transform is used.
 */
using UnityEngine;

namespace Alsanor.Adv5.Cafe
{

	public class DrinkSpotView : MonoBehaviour
	{
	}
}
