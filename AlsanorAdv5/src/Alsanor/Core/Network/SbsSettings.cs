using System;

namespace Alsanor.Core.Network
{
	/// <summary>
	/// Where the SBS server is: the environment variable ADV5_SBS_URL (the host program points it at this
	/// machine), else the default port on this machine.
	/// </summary>
	public static class SbsSettings
	{
		public const string UrlVariable = "ADV5_SBS_URL";
		public const string DefaultUrl = "http://127.0.0.1:18766";

		public static string Url
		{
			get
			{
				var fromEnvironment = Environment.GetEnvironmentVariable( UrlVariable );
				return string.IsNullOrEmpty( fromEnvironment ) ? DefaultUrl : fromEnvironment;
			}
		}
	}
}
