/*
 * One migration bracket: a flower threshold (JSON "orig") and the number of flowers to add.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
	public class ChallengesMigrationConfig
	{
		[JsonProperty("orig")]
		public int MaxFlowerThreshold;

		[JsonProperty("delta")]
		public int Delta;
	}
}
