/*
 * Holds the daily login bonus wait, read from wait_time and defaulting to 24 hours.
 */
namespace Alsanor.Adv5.Services
{
	using System.ComponentModel;
	using Newtonsoft.Json;

	public class DailyLoginBonusConstantConfig
	{
		[JsonProperty("wait_time")]
		[DefaultValue(24)]
		public int WaitingTimeInHours = 24;
	}
}
