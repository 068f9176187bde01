using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// The captions over the funnel's intro pictures (the ship, the picture, the locket): one
	/// caption line after the other, each with its panel, until the last one or until the captions
	/// are completed early.
	/// </summary>
	public class FunnelCaptionsController : SceneController<FunnelCaptionsController, FunnelCaptionsRoot>
	{
		private readonly List<DialogueLineConfig> captions = new List<DialogueLineConfig>();

		/// <summary>
		/// The caption on screen, counted from 0; -1 before the first one.
		/// </summary>
		public int CurrentCaptionIndex { get; private set; } = -1;

		public bool IsComplete { get; private set; }

		/// <summary>
		/// The caption lines to show, in order; the first one comes with the first
		/// DisplayNextOrComplete.
		/// </summary>
		public void Setup(IEnumerable<DialogueLineConfig> lines)
		{
			captions.Clear();
			captions.AddRange(lines);
			CurrentCaptionIndex = -1;
			IsComplete = false;
			ShowPanel(-1);
		}

		/// <summary>
		/// The next caption line with its panel shown, or null when the last one has been shown,
		/// which completes the captions.
		/// </summary>
		public DialogueLineConfig DisplayNextOrComplete()
		{
			if (IsComplete || CurrentCaptionIndex + 1 >= captions.Count)
			{
				Complete();
				return null;
			}

			CurrentCaptionIndex++;
			ShowPanel(CurrentCaptionIndex);
			return captions[CurrentCaptionIndex];
		}

		/// <summary>
		/// Ends the captions at once; the panels are hidden.
		/// </summary>
		public void Complete()
		{
			IsComplete = true;
			ShowPanel(-1);
		}

		/// <summary>
		/// The panels go with the captions in their order (ship, picture, locket); later captions
		/// keep the last panel.
		/// </summary>
		private void ShowPanel(int captionIndex)
		{
			var panels = new[] {SceneRoot.CaptionPanelShip, SceneRoot.CaptionPanelPicture, SceneRoot.CaptionPanelLocket};
			var shown = captionIndex < 0 ? -1 : System.Math.Min(captionIndex, panels.Length - 1);
			for (var i = 0; i < panels.Length; i++)
			{
				panels[i].gameObject.SetActive(i == shown);
			}
		}
	}
}
