namespace Alsanor.Adv5.Tools
{
	/// <summary>
	/// Classifies layers by the name markers of <see cref="PSDConstants"/> and reads their size.
	/// </summary>
	public static class PSDExtensions
	{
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
