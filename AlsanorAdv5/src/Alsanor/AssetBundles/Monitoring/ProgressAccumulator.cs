using System.Collections.Generic;
using System.Linq;

namespace Alsanor.AssetBundles.Monitoring
{
	/// <summary>
	/// The progress of several downloads as one: each download reports its own progress (0 to 1) under its name,
	/// and the total is their average over all the expected downloads.
	/// </summary>
	public class ProgressAccumulator
	{
		private readonly Dictionary<string, float> progress = new Dictionary<string, float> ();

		public ProgressAccumulator (IEnumerable<string> names)
		{
			foreach (var name in names)
			{
				progress[name] = 0f;
			}
		}

		public void Report (string name, float value)
		{
			progress[name] = value < 0f ? 0f : value > 1f ? 1f : value;
		}

		public float Total
		{
			get { return progress.Count == 0 ? 1f : progress.Values.Sum () / progress.Count; }
		}
	}
}
