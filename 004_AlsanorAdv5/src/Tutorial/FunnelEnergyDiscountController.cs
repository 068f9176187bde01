using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// The energy discount tutorial's window: the funnel's text in its speech bubble, which fades
	/// in and out.
	/// </summary>
	public class FunnelEnergyDiscountController : SceneController<FunnelEnergyDiscountController, FunnelEnergyDiscountRoot>
	{
		private static readonly int FadeInTrigger = Animator.StringToHash("fadein");
		private static readonly int FadeOutTrigger = Animator.StringToHash("fadeout");

		public void Show(string locaKey)
		{
			SceneRoot.FunnelText.text = LocalisationService.GetText(locaKey);
			SceneRoot.SpeechBubbleAnimator.SetTrigger(FadeInTrigger);
		}

		public void Hide()
		{
			SceneRoot.SpeechBubbleAnimator.SetTrigger(FadeOutTrigger);
		}
	}
}
