namespace Alsanor.Utils
{
	/// <summary>
	/// Text helpers for labels.
	/// </summary>
	public static class StringUtils
	{
		/// <summary>
		/// The text cut to at most maxLength characters, the ellipsis included, when it is longer.
		/// </summary>
		public static string Truncate (string text, int maxLength, string ellipsis = "...")
		{
			if (text == null || text.Length <= maxLength)
			{
				return text;
			}
			ellipsis = ellipsis ?? string.Empty;
			if (maxLength <= ellipsis.Length)
			{
				return text.Substring (0, System.Math.Max (maxLength, 0));
			}
			return text.Substring (0, maxLength - ellipsis.Length) + ellipsis;
		}
	}
}
