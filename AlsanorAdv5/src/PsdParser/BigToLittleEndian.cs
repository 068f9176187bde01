/*
 * Reverses the byte order of 16- and 32-bit values, so values a BinaryReader reads in
 * little-endian order come out as big-endian numbers. The get methods read and swap in one call.
 */
using UnityEngine;
using System.IO;

namespace PsdParser
{
	class BigToLittleEndian
	{
		public static ushort convert(ushort value)
		{
			return (ushort)(((value << 8) & 0xFF00) | ((value >> 8) & 0xFF));
		}
		
		public static short convert(short value)
		{
			return (short)(((value << 8) & 0xFF00) | ((value >> 8) & 0xFF));
		}
		
		public static uint convert(uint value)
		{
			// Swaps the bytes inside each 16-bit half, then swaps the halves: 0x11223344 becomes
			// 0x22114433, then 0x44332211.
			value = ((value << 8) & 0xFF00FF00) | ((value >> 8) & 0xFF00FF);
			return (value << 16) | (value >> 16);
		}
		
		public static int convert(int value)
		{
			value = (int)(((value << 8) & 0xFF00FF00) | ((value >> 8) & 0xFF00FF));
			// The mask is needed because >> on an int copies the sign bit into the top bits.
			return (value << 16) | ((value >> 16) & 0xFFFF);
		}
		
		public static short getInt16(BinaryReader br)
		{
			return (short)convert(br.ReadUInt16());
		}
		
		public static int getInt32(BinaryReader br)
		{
			return (int)convert(br.ReadUInt32());
		}
		
		public static ushort getUInt16(BinaryReader br)
		{
			return convert(br.ReadUInt16());
		}
		
		public static uint getUInt32(BinaryReader br)
		{
			return convert(br.ReadUInt32());
		}
	}
}
