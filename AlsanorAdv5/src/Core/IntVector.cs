/*
 * Holds integer grid coordinates and directions with value semantics: arithmetic returns new
 * vectors, and ==, Equals and GetHashCode all compare X and Y. The fields serialize to JSON as "x"
 * and "y".
 */
using System;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// A tile position or direction on the isometric grid. The four straight directions turn
    /// clockwise in the order SouthWest, NorthWest, NorthEast, SouthEast.
    /// </summary>
    [Serializable]
    public struct IntVector : IEquatable<IntVector>
    {
        public static readonly IntVector Zero = new IntVector(0, 0);
        /// <summary>
        /// Each direction is a unit step on one axis, so adding one gives the neighbouring tile:
        /// (2, 3) + SouthWest is (1, 3).
        /// </summary>
        public static readonly IntVector SouthWest = new IntVector(-1, 0);
        public static readonly IntVector NorthWest = new IntVector(0, 1);
        public static readonly IntVector NorthEast = new IntVector(1, 0);
        public static readonly IntVector SouthEast = new IntVector(0, -1);

        [JsonProperty("x")]
        public int X;

        [JsonProperty("y")]
        public int Y;

        public IntVector(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Fractions are truncated toward zero.
        /// </summary>
        public IntVector(float x, float y)
        {
            // For example, (1.7f, -1.7f) becomes (1, -1).
            X = (int)x;
            Y = (int)y;
        }

        public static IntVector operator +(IntVector a, IntVector b)
        {
            return new IntVector(a.X + b.X, a.Y + b.Y);
        }

        public static IntVector operator -(IntVector a, IntVector b)
        {
            return new IntVector(a.X - b.X, a.Y - b.Y);
        }

        public static IntVector operator *(IntVector a, int factor)
        {
            // Scales a direction into a longer step: NorthEast * 3 is (3, 0).
            return new IntVector(a.X * factor, a.Y * factor);
        }

        public static bool operator ==(IntVector a, IntVector b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(IntVector a, IntVector b)
        {
            return !(a == b);
        }

        public bool Equals(IntVector other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is IntVector && Equals((IntVector)obj);
        }

        public override int GetHashCode()
        {
            // For example, (1, 2) hashes to 397 ^ 2 = 399.
            return (X * 397) ^ Y;
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", X, Y);
        }
    }
}
