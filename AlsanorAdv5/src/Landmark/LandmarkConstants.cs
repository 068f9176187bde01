/*
 * Shared values for the landmark feature: landmark item ids, a character id, format strings for
 * localisation keys, and the bar count per dot.
 */
namespace Alsanor.Adv5.Landmark
{
	public static class LandmarkConstants
	{
		/// <summary>
		/// Unlike the other fields this one is not readonly, so it can be reassigned.
		/// </summary>
		public static int BarsPerDot = 2;

		public static readonly string[] LandmarkIsoItemIds = { "50", "51", "52", "53", "54" };

		public static readonly string LandmarkCharacterId = "mr_talbot";

		public static readonly string SequenceBark = "landmark.{0}.seq.{1}_{2}";
		public static readonly string SpecificBark = "landmark.{0}.bark.{1}_{2}";
		public static readonly string RandomBark = "landmark.{0}_{1}";

		public static readonly string DialogueLineLayout = "landmark.{0}-level-{1}.";

		/// <summary>
		/// Filled with the cell's Id and Index, so Id "50" and Index 3 give "landmark.50.dot.3".
		/// </summary>
		public static readonly string DotText = "landmark.{0}.dot.{1}";

		public static readonly string LighthouseId = "50";
		public static readonly string WeddingChapelId = "51";
		public static readonly string ShipId = "52";
		public static readonly string MountainChateauId = "53";
		public static readonly string AviaryId = "54";

		public static readonly int SequentialBarkCount = 8;
		public static readonly int SequentialBarkCountAviary = 5;
	}
}
