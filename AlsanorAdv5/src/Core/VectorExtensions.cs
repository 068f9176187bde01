/*
 * Integer-vector helpers for clamping, picking a placement direction and stepping through four
 * named direction constants.
 */
using System;

namespace Alsanor.Adv5.Core
{
    public static class VectorExtensions
    {
        /// <summary>
        /// Accurate placing IntVector values between min and max value
        /// </summary>
        public static IntVector Clamp(this IntVector vector, int min, int max)
        {
            var clampedResult = vector;
            // Min is applied before Max, so if min exceeds max the result is min. For example, (7,
            // -3) clamped to -1 and 1 gives (1, -1).
            clampedResult.X = Math.Min(clampedResult.X, max);
            clampedResult.X = Math.Max(clampedResult.X, min);
            clampedResult.Y = Math.Min(clampedResult.Y, max);
            clampedResult.Y = Math.Max(clampedResult.Y, min);
            return clampedResult;
        }

        public static IntVector ClampPlacementDirection(this IntVector vector)
        {
            var placementVector = vector.Clamp(-1, 1);
            // After clamping, exactly one axis must be non-zero; both non-zero or both zero falls
            // back to SouthWest. So (5, 0) becomes (1, 0), but (3, -2) becomes SouthWest.
            if ((placementVector.X != 0 && placementVector.Y != 0) || (placementVector.X == 0 && placementVector.Y == 0))
            {
                return IntVector.SouthWest;
            }
            return placementVector;
        }

        public static IntVector GetNextDirection(this IntVector vector)
        {
            // Cycles SouthWest, NorthWest, NorthEast, SouthEast and back to SouthWest; any other
            // value also maps to SouthWest.
            if (vector == IntVector.SouthWest) return IntVector.NorthWest;
            if (vector == IntVector.NorthWest) return IntVector.NorthEast;
            if (vector == IntVector.NorthEast) return IntVector.SouthEast;
            return IntVector.SouthWest;
        }

        public static IntVector ToIntVector(this UnityEngine.Vector2 vector)
        {
            return new IntVector(vector.x, vector.y);
        }

        public static float GetSqrMagnitude(this IntVector vector)
        {
            // The integer sum can overflow before it is converted to float.
            var value = vector.X * vector.X + vector.Y * vector.Y;
            return value;
        }
    }
}
