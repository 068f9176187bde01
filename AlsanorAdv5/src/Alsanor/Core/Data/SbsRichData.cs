namespace Alsanor.Core.Data
{
	/// <summary>
	/// A stored or transferred payload with the format version it was written in.
	/// </summary>
	public class SbsRichData : ISbsData
	{
		public string Data { get; set; }
		public int FormatVersion { get; set; }

		public SbsRichData() {}

		public SbsRichData(string data, int formatVersion)
		{
			Data = data;
			FormatVersion = formatVersion;
		}
	}
}
