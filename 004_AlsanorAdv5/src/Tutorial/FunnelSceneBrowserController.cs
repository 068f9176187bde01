using System.Collections;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// The scene browser's walkthrough: its steps' panels one after the other over the background,
	/// each until a tap anywhere.
	/// </summary>
	public class FunnelSceneBrowserController : SceneController<FunnelSceneBrowserController, FunnelSceneBrowserRoot>
	{
		/// <summary>
		/// Shows the step's panel with its text, and the background, and finishes at the next tap;
		/// the panel then hides.
		/// </summary>
		public IEnumerator ShowStepAndAwaitTap(int step, string locaKey)
		{
			var tapped = new WaitForCompletion();
			System.Action<PointerEventData> onTap = _ => tapped.Complete();
			for (var i = 0; i < SceneRoot.FunnelStep.Count; i++)
			{
				SceneRoot.FunnelStep[i].gameObject.SetActive(i == step);
			}

			SceneRoot.FunnelStep[step].label.text = LocalisationService.GetText(locaKey);
			SceneRoot.BGImage.gameObject.SetActive(true);
			SceneRoot.FullscreenClickListener.onClick.AddListener(onTap);
			yield return tapped.Await();
			SceneRoot.FullscreenClickListener.onClick.RemoveListener(onTap);
			SceneRoot.FunnelStep[step].gameObject.SetActive(false);
			SceneRoot.BGImage.gameObject.SetActive(false);
		}
	}
}
