using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// Drives a speech bubble view that lives inside a tutorial's own scene (unlike
	/// SpeechBubbleController, which owns the shared speech bubble scene): the advisor's icon,
	/// the localised text, the arrow corner and the fade animations.
	/// </summary>
	public class SpeechBubbleViewController
	{
		/// <summary>
		/// The index into the view's AdvisorIcons, in the order of SpeechBubbleAdvisor.
		/// </summary>
		public enum Advisor
		{
			MrsTalbot,
			Jack,
			MrTalbot
		}

		private static readonly int FadeInTrigger = Animator.StringToHash("fadein");
		private static readonly int FadeOutTrigger = Animator.StringToHash("fadeout");

		private static readonly Vector2 PivotCenter = new Vector2(0.5f, 0.5f);
		private static readonly Vector2 PivotBottomRight = new Vector2(0.96f, 0f);
		private static readonly Vector2 PivotBottomLeft = new Vector2(0.057f, 0f);
		private static readonly Vector2 PivotTopLeft = new Vector2(0.057f, 1.04f);
		private static readonly Vector2 PivotTopRight = new Vector2(0.96f, 1.04f);

		[Inject]
		public LocalisationService LocalisationService { private get; set; }

		private SpeechBubbleView view;

		public void Init(SpeechBubbleView view, Advisor advisor)
		{
			this.view = view;

			// Out-of-range advisors and missing sprites keep the icon set in the view.
			var icons = view.AdvisorIcons;
			if (icons != null && (int) advisor < icons.Length && icons[(int) advisor] != null)
			{
				view.Icon.sprite = icons[(int) advisor];
			}
		}

		/// <summary>
		/// Shows the text where the view stands, with the arrow at the given corner.
		/// </summary>
		public void FadeIn(string locaKey, SpeechBubbleArrowPosition arrowPos)
		{
			view.Animator.ResetAllTriggers();
			view.Text.text = LocalisationService.GetText(locaKey);
			SwitchArrowPosition(arrowPos);
			view.Animator.SetTrigger(FadeInTrigger);
		}

		/// <summary>
		/// Shows the text with the arrow's tip at worldPos.
		/// </summary>
		public void FadeIn(string locaKey, Vector3 worldPos, SpeechBubbleArrowPosition arrowPos)
		{
			view.Animator.ResetAllTriggers();
			view.Text.text = LocalisationService.GetText(locaKey);
			SwitchArrowPosition(arrowPos);
			view.RectTransform.position = worldPos;
			view.Animator.SetTrigger(FadeInTrigger);
		}

		/// <summary>
		/// Replays the fade-in with the text and position the bubble already has.
		/// </summary>
		public void FadeIn()
		{
			view.Animator.SetTrigger(FadeInTrigger);
		}

		public void FadeOut()
		{
			view.Animator.SetTrigger(FadeOutTrigger);
		}

		private void SwitchArrowPosition(SpeechBubbleArrowPosition position)
		{
			// Every arrow is hidden first, so exactly one, or none, stays visible. The pivot sits
			// at the arrow's tip.
			view.BottomLeftArrow.gameObject.SetActive(position == SpeechBubbleArrowPosition.BottomLeft);
			view.BottomRightArrow.gameObject.SetActive(position == SpeechBubbleArrowPosition.BottomRight);
			view.TopLeftArrow.gameObject.SetActive(position == SpeechBubbleArrowPosition.TopLeft);
			view.TopRightArrow.gameObject.SetActive(position == SpeechBubbleArrowPosition.TopRight);

			switch (position)
			{
				case SpeechBubbleArrowPosition.BottomLeft:
					view.RectTransform.pivot = PivotBottomLeft;
					break;
				case SpeechBubbleArrowPosition.BottomRight:
					view.RectTransform.pivot = PivotBottomRight;
					break;
				case SpeechBubbleArrowPosition.TopLeft:
					view.RectTransform.pivot = PivotTopLeft;
					break;
				case SpeechBubbleArrowPosition.TopRight:
					view.RectTransform.pivot = PivotTopRight;
					break;
				default:
					view.RectTransform.pivot = PivotCenter;
					break;
			}
		}
	}
}
