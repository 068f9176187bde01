using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// The funnel's touch blocker: while its scene is shown, touches reach nothing below it. A
	/// wait for a tap places its one button (the template rectangle) over the target and ends when
	/// that button is pressed; the overlay keeps blocking afterwards until Close.
	/// </summary>
	public class FunnelTouchOverlayController : SceneController<FunnelTouchOverlayController, FunnelTouchOverlayRoot>
	{
		/// <summary>
		/// Small targets still get a button that is easy to tap.
		/// </summary>
		private static readonly Vector2 MinButtonSize = Vector2.one * 200;

		public override IEnumerator Init()
		{
			Block();
			SceneRoot.ButtonTemplate.gameObject.SetActive(false);
			return base.Init();
		}

		/// <summary>
		/// Shows the overlay again after Close, so touches are blocked.
		/// </summary>
		public void Block()
		{
			SceneRoot.gameObject.SetActive(true);
		}

		/// <summary>
		/// Blocks touch and waits for a tap over target.
		/// </summary>
		public IEnumerator InitAndAwaitTouch(RectTransform target)
		{
			// Init shows the overlay and hides the button; the button is placed after it.
			var init = Init();

			var template = SceneRoot.ButtonTemplate;
			// Measured relative to the template's parent, so the values serve directly as its
			// anchored position.
			var bounds = RectTransformUtility.CalculateRelativeRectTransformBounds(template.parent, target);
			template.anchoredPosition = bounds.center;
			template.sizeDelta = Vector2.Max(bounds.size, MinButtonSize);
			template.localPosition = new Vector3(template.localPosition.x, template.localPosition.y, 0f);

			var button = template.GetComponent<Button>();
			if (button == null)
			{
				button = template.gameObject.AddComponent<Button>();
			}

			var touch = new TouchOverlayButton();
			touch.Init(button, target);
			template.gameObject.SetActive(true);

			return init.ContinueWith(() => WaitForTouch(touch));
		}

		private IEnumerator WaitForTouch(TouchOverlayButton touch)
		{
			while (!touch.IsPressed)
			{
				yield return null;
			}

			touch.Dispose();
			SceneRoot.ButtonTemplate.gameObject.SetActive(false);
		}

		/// <summary>
		/// Hides the overlay, so touches reach the game again.
		/// </summary>
		public void Close()
		{
			SceneRoot.ButtonTemplate.gameObject.SetActive(false);
			SceneRoot.gameObject.SetActive(false);
		}
	}
}
