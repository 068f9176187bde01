// Stands in for the Unity engine's image codec: decodes and encodes PNG (8/16-bit and paletted, not interlaced)
// for Texture2D.LoadImage/EncodeToPNG. Other formats (JPEG) are not decoded.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    internal static class Png
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        // Pixels bottom row first, as the engine keeps them; false if the data is no PNG this can read.
        internal static bool TryDecode(byte[] data, out int width, out int height, out Color32[] pixels)
        {
            width = height = 0; pixels = null;
            if (data == null || data.Length < 8 || !data.AsSpan(0, 8).SequenceEqual(Signature)) return false;
            int depth = 0, type = 0, interlace = 0;
            byte[] palette = null, trns = null;
            var idat = new MemoryStream();
            for (int at = 8; at + 8 <= data.Length;)
            {
                int len = ReadInt(data, at);
                string kind = Encoding.ASCII.GetString(data, at + 4, 4);
                int start = at + 8;
                if (len < 0 || start + len > data.Length) return false;
                switch (kind)
                {
                    case "IHDR": width = ReadInt(data, start); height = ReadInt(data, start + 4); depth = data[start + 8]; type = data[start + 9]; interlace = data[start + 12]; break;
                    case "PLTE": palette = data.AsSpan(start, len).ToArray(); break;
                    case "tRNS": trns = data.AsSpan(start, len).ToArray(); break;
                    case "IDAT": idat.Write(data, start, len); break;
                }
                if (kind == "IEND") break;
                at = start + len + 4;
            }
            int channels = type switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
            if (width <= 0 || height <= 0 || channels == 0 || interlace != 0 || (type == 3 && palette == null)) return false;

            byte[] raw;
            try
            {
                idat.Position = 0;
                using var z = new ZLibStream(idat, CompressionMode.Decompress);
                var output = new MemoryStream();
                z.CopyTo(output);
                raw = output.ToArray();
            }
            catch (InvalidDataException) { return false; }

            int bitsPerPixel = channels * depth, stride = (width * bitsPerPixel + 7) / 8, bpp = Math.Max(1, bitsPerPixel / 8);
            if (raw.Length < (stride + 1) * height) return false;
            var prev = new byte[stride];
            var line = new byte[stride];
            pixels = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                int filter = raw[y * (stride + 1)];
                Array.Copy(raw, y * (stride + 1) + 1, line, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= bpp ? line[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                    int add = filter switch { 1 => a, 2 => b, 3 => (a + b) / 2, 4 => Paeth(a, b, c), _ => 0 };
                    line[i] = (byte)(line[i] + add);
                }
                for (int x = 0; x < width; x++)
                {
                    int Sample(int ch)
                    {
                        if (depth == 8) return line[x * channels + ch];
                        if (depth == 16) return line[(x * channels + ch) * 2];
                        int bit = x * depth, v = (line[bit / 8] >> (8 - depth - bit % 8)) & ((1 << depth) - 1);
                        return type == 3 ? v : v * 255 / ((1 << depth) - 1);
                    }
                    Color32 px;
                    switch (type)
                    {
                        case 0: { byte g = (byte)Sample(0); px = new Color32(g, g, g, 255); break; }
                        case 2: px = new Color32((byte)Sample(0), (byte)Sample(1), (byte)Sample(2), 255); break;
                        case 3:
                        {
                            int i = Sample(0);
                            px = i * 3 + 2 < palette.Length ? new Color32(palette[i * 3], palette[i * 3 + 1], palette[i * 3 + 2], trns != null && i < trns.Length ? trns[i] : (byte)255) : new Color32(0, 0, 0, 255);
                            break;
                        }
                        case 4: { byte g = (byte)Sample(0); px = new Color32(g, g, g, (byte)Sample(1)); break; }
                        default: px = new Color32((byte)Sample(0), (byte)Sample(1), (byte)Sample(2), (byte)Sample(3)); break;
                    }
                    pixels[(height - 1 - y) * width + x] = px;
                }
                (prev, line) = (line, prev);
            }
            return true;
        }

        internal static byte[] Encode(int width, int height, Color32[] pixels)
        {
            var raw = new byte[(width * 4 + 1) * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var p = pixels[(height - 1 - y) * width + x];
                    int at = y * (width * 4 + 1) + 1 + x * 4;
                    raw[at] = p.r; raw[at + 1] = p.g; raw[at + 2] = p.b; raw[at + 3] = p.a;
                }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);

            var png = new MemoryStream();
            png.Write(Signature, 0, 8);
            var header = new byte[13];
            WriteInt(header, 0, width); WriteInt(header, 4, height);
            header[8] = 8; header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        static int ReadInt(byte[] d, int at) => d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3];
        static void WriteInt(byte[] d, int at, int v) { d[at] = (byte)(v >> 24); d[at + 1] = (byte)(v >> 16); d[at + 2] = (byte)(v >> 8); d[at + 3] = (byte)v; }

        static void Chunk(Stream s, string kind, byte[] body)
        {
            var head = new byte[8];
            WriteInt(head, 0, body.Length);
            Encoding.ASCII.GetBytes(kind, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var b in head.AsSpan(4)) crc = Crc(crc, b);
            foreach (var b in body) crc = Crc(crc, b);
            var tail = new byte[4];
            WriteInt(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }
}
