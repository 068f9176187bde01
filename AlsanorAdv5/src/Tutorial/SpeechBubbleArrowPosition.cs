namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// None sits at 2, between the bottom and top positions, not at 0.
	/// </summary>
	public enum SpeechBubbleArrowPosition
	{
		BottomLeft,
		BottomRight,
		None,
		TopLeft,
		TopRight,
		// Beside what it points at, level with it: the arrow of that side's lower corner.
		Left,
		Right
	}
}
