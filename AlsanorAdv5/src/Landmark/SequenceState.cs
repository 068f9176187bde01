namespace Alsanor.Adv5.Landmark
{
	/// <summary>
	/// Per-cell data; the list controller changes BarProgress and Highlight in place.
	/// </summary>
	public class SequenceState
	{
		public string Id;
		public bool IsLevel;
		public int Flowers;
		public int Index; // Just the index in the sequence (dot or level index)
		public int BarProgress;
		public int DotLocaIndex;
		public SequenceHighlightType Highlight = SequenceHighlightType.None;
	}
}
