using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PsdParser
{
	/// <summary>
	/// One layer of a layered image file: its name, its bounds in pixels, and whether it is a
	/// group (folder) of other layers.
	/// </summary>
	public class PSDLayer
	{
		/// <summary>
		/// Section divider types: a group's own record is an open or closed folder; the hidden
		/// record that ends the group (below its layers in the file) is a bounding divider.
		/// </summary>
		public const int OpenFolder = 1;
		public const int ClosedFolder = 2;
		public const int BoundingDivider = 3;

		public string name;
		public PSDRect rect;
		public bool isGroup;
		public int sectionType;
		/// <summary>
		/// Pixels of each channel, row by row from the top of the rect: 0 red (or gray), 1 green,
		/// 2 blue, -1 transparency.
		/// </summary>
		public readonly Dictionary<short, byte[]> channels = new Dictionary<short, byte[]>();

		public bool IsLayerGroup()
		{
			return isGroup;
		}

		/// <summary>
		/// A level of a connectable item: a layer with pixels, not a group, not ignored ("//").
		/// </summary>
		public bool IsConnectable()
		{
			return !isGroup && sectionType == 0 && !name.StartsWith("//") && rect.width > 0 && rect.height > 0;
		}

		/// <summary>
		/// The pivot of this layer's sprite, as a fraction of its rect from the bottom left, at
		/// the centre of the origin layer.
		/// </summary>
		public Vector2 SpritePivot(PSDLayer origin)
		{
			float x = (origin.rect.left + origin.rect.right) / 2f;
			float y = (origin.rect.top + origin.rect.bottom) / 2f;
			return new Vector2((x - rect.left) / rect.width, (rect.bottom - y) / rect.height);
		}

		public Texture2D ToTexture()
		{
			int width = rect.width, height = rect.height;
			var texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
			channels.TryGetValue(0, out var red);
			var green = channels.TryGetValue(1, out var g) ? g : red;
			var blue = channels.TryGetValue(2, out var b) ? b : red;
			channels.TryGetValue(-1, out var alpha);
			var pixels = new Color32[width * height];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int i = y * width + x;
					// The file's rows run from the top, the texture's from the bottom.
					pixels[(height - 1 - y) * width + x] = new Color32(At(red, i), At(green, i), At(blue, i), alpha == null ? (byte)255 : At(alpha, i));
				}
			}
			texture.SetPixels32(pixels);
			texture.name = name;
			return texture;
		}

		public void ExportPNG(string path)
		{
			var directory = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(directory))
			{
				Directory.CreateDirectory(directory);
			}
			File.WriteAllBytes(path, ToTexture().EncodeToPNG());
		}

		private static byte At(byte[] channel, int i)
		{
			return channel != null && i < channel.Length ? channel[i] : (byte)0;
		}
	}
}
