/*
 * Spreads birds along a Bezier spline around t = 0.5, stepping 0.02 per index, even indices
 * forward and odd ones back.
 */
using BezierSolution;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
	public class SplineTarget : FlockTarget
	{
		public BezierSpline Spline;

		public override Vector3 GetDirectionTowards(Vector3 from, int index)
		{
			// Index 3 gives t = 0.44, index 4 gives t = 0.58.
			var distOffsetMultiplier = index % 2 == 0 ? 1 : -1;
			return Spline.GetPoint(0.5f + distOffsetMultiplier * 0.02f * index) - from;
		}

		public override Vector3 GetTargetPosition(int index)
		{
			var distOffsetMultiplier = index % 2 == 0 ? 1 : -1;
			return Spline.GetPoint(0.5f + distOffsetMultiplier * 0.02f * index);
		}
	}
}
