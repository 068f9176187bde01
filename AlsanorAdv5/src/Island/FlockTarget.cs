/*
 * Base for flock destinations, asked per bird index for a direction or a point.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island
{
	public abstract class FlockTarget : MonoBehaviour
	{
		public abstract Vector3 GetDirectionTowards(Vector3 from, int index);
		public abstract Vector3 GetTargetPosition(int index);
	}
}
