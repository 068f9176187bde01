/*
 * Persisted flag for whether the achievement service counts as authenticated; it starts true, and
 * each write goes through Assert.InWriteMode.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
	public class GooglePlayGamesState
	{
		[DefaultValue(true)]
		[JsonProperty("gpgs")]
		private bool isAchievementServiceAuthenticated = true;

		[JsonIgnore]
		public bool IsAchievementServiceAuthenticated
		{
			get => isAchievementServiceAuthenticated;
			set
			{
				Assert.InWriteMode();
				isAchievementServiceAuthenticated = value;
			}
		}
	}
}
