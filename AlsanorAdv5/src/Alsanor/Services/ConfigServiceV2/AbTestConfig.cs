namespace Alsanor.Services.ConfigServiceV2
{
	/// <summary>
	/// The A/B test groups of the player: the string as the server sends it ("test=group,test2=group2").
	/// </summary>
	public class AbTestConfig
	{
		public AbTestConfig (string abTests)
		{
			AbTests = abTests ?? string.Empty;
		}

		public string AbTests { get; private set; }
	}
}
