/*
 * Holds the player's spending segment, read from the JSON key "segment", with NonBuyer as its
 * default.
 */
namespace Alsanor.Adv5.Services
{
	using System.ComponentModel;
	using Newtonsoft.Json;

	public class Segmentation8BallConfig
	{
		public enum Segment
		{
			NonBuyer,
			LowSpender,
			BigSpender,
			Vip
		}

		[JsonProperty("segment")]
		[DefaultValue(Segment.NonBuyer)]
		public Segment CurrentSegment;
	}
}
