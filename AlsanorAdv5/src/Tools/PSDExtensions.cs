using System.Collections.Generic;

namespace Alsanor.Adv5.Tools
{
	/// <summary>
	/// Classifies layers by the name markers of <see cref="PSDConstants"/> and reads their size.
	/// </summary>
	public static class PSDExtensions
	{
		public static PsdParser.PSD CreateAndLoad(string path)
		{
			var psd = new PsdParser.PSD();
			psd.load(path);
			return psd;
		}

		/// <summary>
		/// The layer tree of a file: a root group named after the file, its children in the order
		/// shown top to bottom. The file stores layers bottom first, each group as its folder
		/// record above its layers and a divider record below them.
		/// </summary>
		public static PSDGraphNode CreateGraph(PsdParser.PSD psd)
		{
			var root = new PSDGraphNode(new PsdParser.PSDLayer { name = psd.fileName, isGroup = true });
			var groups = new Stack<PSDGraphNode>();
			groups.Push(root);
			for (int i = psd.layers.Count - 1; i >= 0; i--)
			{
				var layer = psd.layers[i];
				if (layer.sectionType == PsdParser.PSDLayer.BoundingDivider)
				{
					if (groups.Count > 1)
					{
						groups.Pop();
					}
					continue;
				}
				var node = groups.Peek().AddChild(layer);
				if (layer.isGroup)
				{
					groups.Push(node);
				}
			}
			return root;
		}

		public static bool IsItem(this PsdParser.PSDLayer layer)
		{
			return layer.name.StartsWith(PSDConstants.ItemIdentifier);
		}

		public static bool IsHit(this PsdParser.PSDLayer layer)
		{
			return layer.name.StartsWith(PSDConstants.HitIdentifier);
		}

		public static bool IsCover(this PsdParser.PSDLayer layer)
		{
			return layer.name.StartsWith(PSDConstants.CoverIdentifier);
		}

		public static bool IsCast(this PsdParser.PSDLayer layer)
		{
			return layer.name.StartsWith(PSDConstants.CastIdentifier);
		}

		public static bool IsItemOrigin(this PsdParser.PSDLayer layer)
		{
			return layer.name.StartsWith(PSDConstants.OriginIdentifier);
		}

		public static int Width(this PsdParser.PSDLayer layer)
		{
			return layer.rect.width;
		}

		public static int Height(this PsdParser.PSDLayer layer)
		{
			return layer.rect.height;
		}
	}
}
