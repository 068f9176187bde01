namespace Alsanor.Services.ConfigServiceV2
{
	/// <summary>
	/// The config as it is kept between starts: the merged JSON, the hash (ETag) the server gave it, the A/B test
	/// groups and the personalisation string that came with it, and the client version it was fetched for.
	/// </summary>
	public class PersistedConfigData
	{
		public string Json;
		public string Hash;
		public string AbTests;
		public string PersonalizationString;
		public string BundleVersion;
	}
}
