using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	///     The <see cref="FunnelSpeechBubbleRoot" /> is a collection of speech bubbles and their background game objects.
	/// </summary>
	public class FunnelSpeechBubbleRoot : SceneRoot<FunnelSpeechBubbleRoot, FunnelSpeechBubbleController>
	{
		/// <summary>
		/// The two arrays are separate lists; the shown code does not tie a bubble to a background
		/// by index.
		/// </summary>
		public SpeechBubbleView[] SpeechBubbles;
		public CanvasGroup[] Backgrounds;
	}
}
