// Stand-in for the BezierSolution package: BezierSpline, a chain of cubic Bezier segments through
// the BezierPoint children of its GameObject, in hierarchy order.
using UnityEngine;

namespace BezierSolution
{
    public class BezierSpline : MonoBehaviour
    {
        public bool loop;

        /// <summary>
        /// The world position at normalizedT along the spline (0 first point, 1 last point, or the
        /// first again when looping). Each segment counts the same share of t, whatever its length.
        /// Without loop t is clamped to 0..1; with loop it wraps.
        /// </summary>
        public Vector3 GetPoint(float normalizedT)
        {
            var points = GetComponentsInChildren<BezierPoint>();
            if (points.Length == 0)
                return transform.position;
            if (points.Length == 1)
                return points[0].position;

            if (!loop)
            {
                if (normalizedT <= 0f)
                    return points[0].position;
                if (normalizedT >= 1f)
                    return points[points.Length - 1].position;
            }
            else
            {
                normalizedT -= Mathf.Floor(normalizedT);
            }

            float t = normalizedT * (loop ? points.Length : points.Length - 1);
            int startIndex = (int)t;
            int endIndex = (startIndex + 1) % points.Length;
            var start = points[startIndex];
            var end = points[endIndex];

            float u = t - startIndex;
            float v = 1f - u;
            return v * v * v * start.position
                   + 3f * v * v * u * start.followingControlPointPosition
                   + 3f * v * u * u * end.precedingControlPointPosition
                   + u * u * u * end.position;
        }
    }
}
