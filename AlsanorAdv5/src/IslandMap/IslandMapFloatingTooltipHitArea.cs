/*
 * Marker component that the selection raycast looks for to detect taps on floating tooltip areas.
 */
using UnityEngine;

namespace Alsanor.Adv5.IslandMap
{
	public class IslandMapFloatingTooltipHitArea : MonoBehaviour { }
}
