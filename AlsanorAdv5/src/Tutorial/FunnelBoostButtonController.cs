using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// The funnel's prompts beside the scene browser's boost buttons (star boost and energy
	/// discount): a speech bubble that fades in next to the button.
	/// </summary>
	public class FunnelBoostButtonController : SceneController<FunnelBoostButtonController, FunnelBoostButtonRoot>
	{
		private static readonly int FadeInTrigger = Animator.StringToHash("fadein");

		/// <summary>
		/// How long the bubble's fade-in takes; Show ends after it.
		/// </summary>
		private const float FadeInSeconds = 0.5f;

		public override IEnumerator Init()
		{
			HideImmediately();
			return base.Init();
		}

		/// <summary>
		/// Shows the star boost prompt and ends once its bubble has faded in.
		/// </summary>
		public IEnumerator Show()
		{
			var view = SceneRoot.starboostFunnel;
			SceneRoot.energyDiscountFunnel.gameObject.SetActive(false);
			view.gameObject.SetActive(true);
			view.SpeechBubbleAnimator.SetTrigger(FadeInTrigger);
			return Coroutines.Coroutines.Yield(new WaitForSeconds(FadeInSeconds));
		}

		/// <summary>
		/// Removes both prompts without animation.
		/// </summary>
		public void HideImmediately()
		{
			SceneRoot.energyDiscountFunnel.gameObject.SetActive(false);
			SceneRoot.starboostFunnel.gameObject.SetActive(false);
		}
	}
}
