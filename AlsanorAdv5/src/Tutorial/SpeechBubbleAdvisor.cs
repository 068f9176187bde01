/*
 * Three advisor choices for a tutorial speech bubble.
 */
namespace Alsanor.Adv5.Tutorial
{
	public enum SpeechBubbleAdvisor
	{
		MrsTalbot,
		Jack,
		MrTalbot
	}
}
