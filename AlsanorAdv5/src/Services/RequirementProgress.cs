/*
 * Snapshot of the player values that requirements test: star level, last playable scene, current
 * time, resource counts, and energy and seasonal percentages. Each requirement's IsMet reads it.
 * ToString writes one labelled line per value, which the package service's CI diagnostics add to
 * their log when a check fails.
 */
using System;
using System.Text;

namespace Alsanor.Adv5.Services
{
	public class RequirementProgress
	{
		public int StarLevel { get; set; }
		public int LastPlayableSceneNumber { get; set; }
		public DateTime CurrentTime { get; set; }
		public int Coins { get; set; }
		public int Diamonds { get; set; }
		public int Compasses { get; set; }
		public int MasteryBoxes { get; set; }
		public int StarBoxes { get; set; }
		public float EnergyAsPercent { get; set; }
		public float SeasonalProgressAsPercent { get; set; }
		public int StarBoosters { get; set; }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("StarLevel " + StarLevel);
			sb.AppendLine("LastPlayableSceneNumber " + LastPlayableSceneNumber);
			sb.AppendLine("CurrentTime " + CurrentTime);
			sb.AppendLine("Coins " + Coins);
			sb.AppendLine("Diamonds " + Diamonds);
			sb.AppendLine("Compasses " + Compasses);
			sb.AppendLine("MasteryBoxes " + MasteryBoxes);
			sb.AppendLine("StarBoxes " + StarBoxes);
			sb.AppendLine("EnergyAsPercent " + EnergyAsPercent);
			sb.AppendLine("SeasonalProgressAsPercent " + SeasonalProgressAsPercent);
			sb.AppendLine("StarBoosters " + StarBoosters);
			return sb.ToString();
		}
	}
}
