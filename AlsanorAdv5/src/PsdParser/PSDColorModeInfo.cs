/*
 * Loads and saves a length-prefixed block of raw bytes; the 32-bit length passes through
 * endian-conversion helpers both ways.
 */
using System.IO;

namespace PsdParser
{
	public class PSDColorModeInfo
	{
        
		public int size = 0;
		public byte[] data;

		public PSDColorModeInfo() { }

		public void load(BinaryReader br)
		{
			size = LittleToBigEndian.getInt32(br);

            // A zero or negative length reads no bytes and leaves data unchanged.
            if (size <= 0)
            {
                return;
            }

			data = new byte[size];
			data = br.ReadBytes( size );
		}

		public void save(BinaryWriter bw)
		{
			bw.Write(BigToLittleEndian.convert(size));

            if (size <= 0)
            {
                return;
            }

			bw.Write(data);
		}
	}
}
