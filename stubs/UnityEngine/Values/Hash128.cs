// Stands in for the Unity engine: UnityEngine.Hash128 (128-bit hash written as 32 hex digits).
using System;
using System.Text;

namespace UnityEngine
{
    [Serializable]
    public struct Hash128 : IEquatable<Hash128>, IComparable<Hash128>
    {
        private ulong u64_0;
        private ulong u64_1;

        public Hash128(ulong u64_0, ulong u64_1) { this.u64_0 = u64_0; this.u64_1 = u64_1; }

        // Reads up to 32 hex digits, two to a byte, first byte lowest; missing digits count as zero,
        // and a null or empty text gives the all-zero (invalid) hash.
        public static Hash128 Parse(string hashString)
        {
            var bytes = new byte[16];
            var s = hashString ?? string.Empty;
            for (int i = 0; i < 32 && i < s.Length; i++)
            {
                int d = HexValue(s[i]);
                if (d < 0) break;
                bytes[i / 2] |= (byte)(i % 2 == 0 ? d << 4 : d);
            }
            return new Hash128(BitConverter.ToUInt64(bytes, 0), BitConverter.ToUInt64(bytes, 8));
        }

        private static int HexValue(char c) =>
            c >= '0' && c <= '9' ? c - '0' : c >= 'a' && c <= 'f' ? c - 'a' + 10 : c >= 'A' && c <= 'F' ? c - 'A' + 10 : -1;

        public override string ToString()
        {
            var sb = new StringBuilder(32);
            foreach (var b in BitConverter.GetBytes(u64_0)) sb.Append(b.ToString("x2"));
            foreach (var b in BitConverter.GetBytes(u64_1)) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
        public bool Equals(Hash128 o) => u64_0 == o.u64_0 && u64_1 == o.u64_1;
        public override bool Equals(object o) => o is Hash128 h && Equals(h);
        public override int GetHashCode() => HashCode.Combine(u64_0, u64_1);
        public int CompareTo(Hash128 o) => u64_0 != o.u64_0 ? u64_0.CompareTo(o.u64_0) : u64_1.CompareTo(o.u64_1);
    }
}
