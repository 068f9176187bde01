/*
 * Maps box types to text icons and persists the counts of star boxes and mastery boxes, with each
 * write gated by Assert.InWriteMode.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
	public static class BoxTypeExtensions
	{
		/// <summary>
		/// Every BoxType other than MasteryBox maps to the StarBox icon.
		/// </summary>
		public static TextMeshProConstants ToTextMeshProIcon(this BoxType type)
		{
			if (type == BoxType.MasteryBox)
			{
				return TextMeshProConstants.MasteryBox;
			}

			return TextMeshProConstants.StarBox;
		}
	}

	public class StarBoxState
	{
		[JsonProperty("starboxes")]
		private int starBoxes = default;

		[JsonProperty("masteryboxes")]
		private int masteryBoxes = default;

		/// <summary>
		/// Stored beside masteryBoxes under the JSON key count; nothing here ties the two values
		/// together.
		/// </summary>
		[JsonProperty("count")]
		[DefaultValue(default(int))]
		private int masteryBoxesCount = default;

		[JsonIgnore]
		public int StarBoxes
		{
			get => starBoxes;
			set
			{
				Assert.InWriteMode();
				starBoxes = value;
			}
		}

		[JsonIgnore]
		public int MasteryBoxes
		{
			get => masteryBoxes;
			set
			{
				Assert.InWriteMode();
				masteryBoxes = value;
			}
		}

		[JsonIgnore]
		public int MasteryBoxesCount
		{
			get => masteryBoxesCount;
			set
			{
				Assert.InWriteMode();
				masteryBoxesCount = value;
			}
		}
	}
}
