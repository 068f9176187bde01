/*
 * Holds a landmark's flower threshold alongside an older value read from "flowers_old_android".
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
	public class LandmarkMigrationConfig
	{
		[JsonProperty("flowers")]
		public int NewFlowerThreshold;

		[JsonProperty("flowers_old_android")]
		public int OldFlowerThreshold;
	}
}
