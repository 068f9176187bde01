/*
 * Reverses the byte order of 16-, 32- and 64-bit values read through a BinaryReader, giving the
 * big-endian reading of the stream bytes. The signed readers swap as unsigned and cast back, and
 * getAscii reads raw text.
 */
using System.IO;
using System.Text;

namespace PsdParser
{
	class LittleToBigEndian
	{
		public static ushort convert(ushort value)
		{
			return (ushort)(((value & 0xFF) << 8) | ((value & 0xFF00) >> 8));
		}
		
		public static uint convert(uint value)
		{
			// Moves each byte to its mirror position: 0x11223344 becomes 0x44332211.
			return ((value & 0xFF) << 24) |
				((value & 0xFF00) << 8) |
				((value & 0xFF0000) >> 8) |
				((value & 0xFF000000) >> 24);
		}
		
		public static ulong convert(ulong value)
		{
			return ((value & 0xFF) << 56) |
				((value & 0xFF00) << 40) |
				((value & 0xFF0000) << 24) |
				((value & 0xFF000000) << 8) |
				((value & 0xFF00000000) >> 8) |
				((value & 0xFF0000000000) >> 24) |
				((value & 0xFF000000000000) >> 40) |
				((value & 0xFF00000000000000) >> 56);
		}
		
		public static short getInt16(BinaryReader br)
		{
			return (short)convert(br.ReadUInt16());
		}
		
		public static int getInt32(BinaryReader br)
		{
			return (int)convert(br.ReadUInt32());
		}
		
		public static long getInt64(BinaryReader br)
		{
			return (long)convert(br.ReadUInt64());
		}
		
		public static ushort getUInt16(BinaryReader br)
		{
			return convert(br.ReadUInt16());
		}
		
		public static uint getUInt32(BinaryReader br)
		{
			return convert(br.ReadUInt32());
		}
		
		public static ulong getUInt64(BinaryReader br)
		{
			return convert(br.ReadUInt64());
		}
		
		public static string getAscii(BinaryReader br, int length)
		{
			// ReadBytes returns fewer bytes at the end of the stream, so the string can be shorter
			// than length. Bytes above 0x7F decode to '?'.
			return Encoding.ASCII.GetString(br.ReadBytes(length));
		}
	}
}
