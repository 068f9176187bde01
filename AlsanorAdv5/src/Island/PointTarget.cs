/*
 * Flock target where every bird index gets this object's position; the direction is the
 * unnormalized offset from the given point.
 */
using UnityEngine;

namespace Alsanor.Adv5.Island
{
	public class PointTarget : FlockTarget
	{
		private Transform transform;
		
		private void Start() {
			transform = GetComponent<Transform>();
		}

		public override Vector3 GetDirectionTowards(Vector3 from, int index)
		{
			return transform.position - from;
		}

		public override Vector3 GetTargetPosition(int index)
		{
			return transform.position;
		}
	}
}
