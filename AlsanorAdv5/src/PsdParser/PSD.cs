using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PsdParser
{
	/// <summary>
	/// A layered image file (Photoshop format, version 1): the header, the color mode data and the
	/// layers with their names, bounds, group markers and channel pixels. Image resources and the
	/// merged image are skipped. Layers are kept in file order, bottom layer first.
	/// </summary>
	public class PSD
	{
		public string fileName;
		public short channels;
		public int height;
		public int width;
		public short depth;
		public short colorMode;
		public PSDColorModeInfo colorModeInfo = new PSDColorModeInfo();
		public readonly List<PSDLayer> layers = new List<PSDLayer>();

		public void load(string path)
		{
			fileName = Path.GetFileNameWithoutExtension(path);
			using (var br = new BinaryReader(File.OpenRead(path)))
			{
				load(br);
			}
		}

		public void load(BinaryReader br)
		{
			if (LittleToBigEndian.getAscii(br, 4) != "8BPS" || LittleToBigEndian.getInt16(br) != 1)
			{
				throw new InvalidDataException("Not a layered image file (8BPS version 1): " + fileName);
			}
			br.ReadBytes(6);
			channels = LittleToBigEndian.getInt16(br);
			height = LittleToBigEndian.getInt32(br);
			width = LittleToBigEndian.getInt32(br);
			depth = LittleToBigEndian.getInt16(br);
			colorMode = LittleToBigEndian.getInt16(br);
			if (depth != 8)
			{
				throw new InvalidDataException($"Only 8 bits per channel are read, {fileName} has {depth}");
			}

			colorModeInfo.load(br);
			// Image resources (guides, slices, thumbnails) are not needed.
			br.ReadBytes(LittleToBigEndian.getInt32(br));
			LoadLayers(br);
		}

		private void LoadLayers(BinaryReader br)
		{
			if (LittleToBigEndian.getInt32(br) <= 0 || LittleToBigEndian.getInt32(br) <= 0)
			{
				return;
			}
			// A negative count means the first alpha channel holds the merged transparency.
			int count = Math.Abs((int)LittleToBigEndian.getInt16(br));
			var channelLengths = new List<KeyValuePair<short, int>[]>();
			for (int i = 0; i < count; i++)
			{
				var layer = new PSDLayer();
				layer.rect.top = LittleToBigEndian.getInt32(br);
				layer.rect.left = LittleToBigEndian.getInt32(br);
				layer.rect.bottom = LittleToBigEndian.getInt32(br);
				layer.rect.right = LittleToBigEndian.getInt32(br);
				var lengths = new KeyValuePair<short, int>[LittleToBigEndian.getUInt16(br)];
				for (int c = 0; c < lengths.Length; c++)
				{
					lengths[c] = new KeyValuePair<short, int>(LittleToBigEndian.getInt16(br), LittleToBigEndian.getInt32(br));
				}
				// Blend mode signature and key, opacity, clipping, flags, filler.
				br.ReadBytes(12);
				int extraLength = LittleToBigEndian.getInt32(br);
				long extraEnd = br.BaseStream.Position + extraLength;
				br.ReadBytes(LittleToBigEndian.getInt32(br)); // layer mask
				br.ReadBytes(LittleToBigEndian.getInt32(br)); // blending ranges
				int nameLength = br.ReadByte();
				layer.name = LittleToBigEndian.getAscii(br, nameLength);
				// The Pascal name is padded to a multiple of 4 bytes, length byte included.
				br.ReadBytes((4 - (nameLength + 1) % 4) % 4);
				LoadAdditionalInfo(br, layer, extraEnd);
				br.BaseStream.Position = extraEnd;
				layers.Add(layer);
				channelLengths.Add(lengths);
			}

			for (int i = 0; i < count; i++)
			{
				var layer = layers[i];
				foreach (var channel in channelLengths[i])
				{
					var compression = LittleToBigEndian.getInt16(br);
					var data = br.ReadBytes(channel.Value - 2);
					// Mask channels (-2, -3) have their own bounds and are not needed.
					if (channel.Key < -1)
					{
						continue;
					}
					layer.channels[channel.Key] = compression == 1
						? DecodeRLE(data, layer.rect.width, layer.rect.height)
						: compression == 0 ? data : null;
				}
			}
		}

		private static void LoadAdditionalInfo(BinaryReader br, PSDLayer layer, long end)
		{
			while (br.BaseStream.Position + 12 <= end)
			{
				var signature = LittleToBigEndian.getAscii(br, 4);
				if (signature != "8BIM" && signature != "8B64")
				{
					return;
				}
				var key = LittleToBigEndian.getAscii(br, 4);
				int length = LittleToBigEndian.getInt32(br);
				long next = br.BaseStream.Position + length;
				if (key == "luni")
				{
					// The full name in UTF-16; the Pascal name is cut to 31 characters.
					int chars = LittleToBigEndian.getInt32(br);
					layer.name = Encoding.BigEndianUnicode.GetString(br.ReadBytes(chars * 2)).TrimEnd('\0');
				}
				else if (key == "lsct" || key == "lsdk")
				{
					layer.sectionType = LittleToBigEndian.getInt32(br);
					layer.isGroup = layer.sectionType == PSDLayer.OpenFolder || layer.sectionType == PSDLayer.ClosedFolder;
				}
				br.BaseStream.Position = next;
			}
		}

		/// <summary>
		/// PackBits rows: the row byte counts come first, then per run a header n: 0..127 copies n+1
		/// bytes, -1..-127 repeats the next byte 1-n times, -128 is skipped.
		/// </summary>
		private static byte[] DecodeRLE(byte[] data, int width, int height)
		{
			var pixels = new byte[Math.Max(0, width * height)];
			int read = height * 2;
			int written = 0;
			while (read < data.Length && written < pixels.Length)
			{
				int n = (sbyte)data[read++];
				if (n >= 0)
				{
					int run = Math.Min(n + 1, Math.Min(pixels.Length - written, data.Length - read));
					Array.Copy(data, read, pixels, written, run);
					read += n + 1;
					written += run;
				}
				else if (n != -128 && read < data.Length)
				{
					byte value = data[read++];
					for (int k = 0; k < 1 - n && written < pixels.Length; k++)
					{
						pixels[written++] = value;
					}
				}
			}
			return pixels;
		}
	}
}
