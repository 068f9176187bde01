// Stands in for the Unity engine: UnityEngine.Random (seedable xorshift128 generator).
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            internal uint s0, s1, s2, s3;
        }

        private static State current = Seeded((int)DateTime.UtcNow.Ticks);

        public static State state { get => current; set => current = value; }

        /// <summary>
        /// The engine exposes seeding as Random.InitState. Here seeding is private, so the only way
        /// to fix a sequence is to assign state.
        /// </summary>
        private static State Seeded(int seed)
        {
            var s = new State { s0 = (uint)seed };
            s.s1 = s.s0 * 1812433253u + 1u;
            s.s2 = s.s1 * 1812433253u + 1u;
            s.s3 = s.s2 * 1812433253u + 1u;
            return s;
        }

        private static uint Next()
        {
            uint t = current.s0 ^ (current.s0 << 11);
            current.s0 = current.s1; current.s1 = current.s2; current.s2 = current.s3;
            current.s3 = current.s3 ^ (current.s3 >> 19) ^ t ^ (t >> 8);
            return current.s3;
        }

        // Uniform in [0, 1], both ends included.
        public static float value => (Next() & 0x7FFFFF) / (float)0x7FFFFF;

        // Float range: min and max included.
        public static float Range(float min, float max) => min + (max - min) * value;

        // Int range: min included, max excluded (min when they are equal).
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (max < min) return min - (int)(Next() % (uint)(min - max));
            return min + (int)(Next() % (uint)(max - min));
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                var z = Range(-1f, 1f); var a = value * 2f * Mathf.PI; var r = Mathf.Sqrt(1f - z * z);
                return new Vector3(Mathf.Cos(a) * r, Mathf.Sin(a) * r, z);
            }
        }
    }
}
