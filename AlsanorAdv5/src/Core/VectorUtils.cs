using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Curved flight paths for doobers and particles, as points for DOPath.
    /// </summary>
    public static class VectorUtils
    {
        public const int DefaultSegments = 10;

        /// <summary>
        /// How far the curve bends away from the straight line, as a share of its length.
        /// </summary>
        public const float DefaultBend = 0.3f;

        /// <summary>
        /// A quadratic Bezier curve from start to end that bends to the left of the direction of
        /// flight; the first point is start and the last is end.
        /// </summary>
        public static Vector3[] BezierCurve(Vector3 start, Vector3 end, float bend = DefaultBend, int segments = DefaultSegments)
        {
            return QuadraticBezier(start, ControlPoint(start, end, bend), end, segments);
        }

        /// <summary>
        /// The same curve bending to the right.
        /// </summary>
        public static Vector3[] ReverseBezierCurve(Vector3 start, Vector3 end, float bend = DefaultBend, int segments = DefaultSegments)
        {
            return QuadraticBezier(start, ControlPoint(start, end, -bend), end, segments);
        }

        /// <summary>
        /// A curve that bends to a random side by a random amount up to the given bend, so that
        /// several particles flying together spread out.
        /// </summary>
        public static Vector3[] RandomBezierCurve(Vector3 start, Vector3 end, float maxBend = DefaultBend, int segments = DefaultSegments)
        {
            float bend = UnityEngine.Random.Range(-maxBend, maxBend);
            return QuadraticBezier(start, ControlPoint(start, end, bend), end, segments);
        }

        public static Vector3 QuadraticBezierPoint(Vector3 start, Vector3 control, Vector3 end, float t)
        {
            float u = 1f - t;
            return u * u * start + 2f * u * t * control + t * t * end;
        }

        private static Vector3[] QuadraticBezier(Vector3 start, Vector3 control, Vector3 end, int segments)
        {
            segments = Mathf.Max(1, segments);
            var points = new Vector3[segments + 1];
            for (int i = 0; i <= segments; i++)
            {
                points[i] = QuadraticBezierPoint(start, control, end, (float)i / segments);
            }
            return points;
        }

        /// <summary>
        /// The midpoint moved sideways (in the x-y plane) by bend times the distance.
        /// </summary>
        private static Vector3 ControlPoint(Vector3 start, Vector3 end, float bend)
        {
            Vector3 direction = end - start;
            Vector3 normal = new Vector3(-direction.y, direction.x, 0f);
            return (start + end) * 0.5f + normal * bend;
        }
    }
}
