using System.IO;

namespace Alsanor.Adv5.Tools
{
    /// <summary>
    /// Reads an image's size from its file header without decoding the pixels (PNG only).
    /// </summary>
    public static class ImageUtil
    {
        public struct Size
        {
            public int width;
            public int height;
        }

        /// <summary>
        /// The PNG signature (8 bytes) is followed by the IHDR chunk: length, type, then width and
        /// height as big-endian 32-bit values.
        /// </summary>
        public static Size GetDimensions(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                var header = new byte[24];
                if (stream.Read(header, 0, 24) < 24 || header[1] != 'P' || header[2] != 'N' || header[3] != 'G')
                {
                    throw new InvalidDataException("Not a PNG file: " + path);
                }
                return new Size { width = ReadInt(header, 16), height = ReadInt(header, 20) };
            }
        }

        private static int ReadInt(byte[] data, int at)
        {
            return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
        }
    }
}
