/*
 * Drives a spotlight mask by fading it in or out, opening or closing its hole, and moving it to a
 * canvas position. Show and Hide dispose any running show or hide animation and store the new one
 * in showHideAnimation, which each sequence clears when it completes. lastSpotlightSize lets Show
 * reopen the hole at the size last set by ShowAsync or Move.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
	using Coroutines = Alsanor.Coroutines.Coroutines;
	public class SpotlightViewController
	{
		private readonly SpotlightView view;
		private Vector2 lastSpotlightSize;
		private Future showHideAnimation;

		public SpotlightViewController(SpotlightView view)
		{
			this.view = view;
		}

		public void Show(bool openSpotAnimated = false)
		{
			showHideAnimation.SafeDispose();
			showHideAnimation = null;
			showHideAnimation = Coroutines.Start(ShowAsync(view.HighlightMask.Center, lastSpotlightSize, openSpotAnimated));
		}

		public IEnumerator ShowAsync(Vector2 pos, Vector2 size, bool openSpotAnimated = false)
		{
			// When called directly while a show or hide sequence is still tracked, this returns an
			// empty routine and changes nothing. When called from Show, the field was just
			// cleared, so the check passes.
			if (showHideAnimation != null)
			{
				return Coroutines.Empty();
			}

			view.HighlightMask.Center = pos;
			lastSpotlightSize = size;

			Sequence seq = DOTween.Sequence().Append(view.HighlightMask.DOFade(view.DefaultFullAlpha, view.FadeDuration));
			if (openSpotAnimated)
			{
				view.HighlightMask.Size = Vector2.zero;
				// Appended, so the hole grows from zero only after the fade-in finishes.
				seq.Append(DOTween.To(() => view.HighlightMask.Size, x => view.HighlightMask.Size = x, size,
					view.SizeDuration));
			}
			else
			{
				// A zero-length tween joined at the start sets the size at once.
				seq.Join(DOTween.To(() => view.HighlightMask.Size, x => view.HighlightMask.Size = x, size, 0));
			}

			return seq.OnComplete(() => { showHideAnimation = null; }).Await();
		}

		public void Hide(bool closeSpotAnimated = false)
		{
			showHideAnimation.SafeDispose();
			showHideAnimation = null;
			showHideAnimation = Coroutines.Start(HideAsync(closeSpotAnimated));
		}

		public IEnumerator HideAsync(bool closeSpotAnimated = false)
		{
			if (showHideAnimation != null)
			{
				return Coroutines.Empty();
			}

			Sequence seq = DOTween.Sequence();
			if (closeSpotAnimated)
			{
				seq.Append(DOTween.To(() => view.HighlightMask.Size, x => view.HighlightMask.Size = x, Vector2.zero,
					view.SizeDuration));
			}

			return seq
				.Append(view.HighlightMask.DOFade(0, view.FadeDuration))
				.OnComplete(() => { showHideAnimation = null; }).Await();
		}

		public IEnumerator Move(Vector2 screenPos, Vector2 size)
		{
			lastSpotlightSize = size;
			// Center and size tween in parallel, so the sequence lasts as long as the longer of
			// MoveDuration and SizeDuration.
			return DOTween.Sequence()
				.Join(DOTween.To(() => view.HighlightMask.Center, x => view.HighlightMask.Center = x, screenPos,
					view.MoveDuration))
				.Join(DOTween.To(() => view.HighlightMask.Size, x => view.HighlightMask.Size = x, size,
					view.SizeDuration))
				.Await();
		}

		public Vector2 WorldToSpotlightPos(Camera camera, Vector3 worldPos)
		{
			// Viewport coordinates run from 0 to 1, so scaling by the canvas size gives canvas
			// units: viewport (0.5, 0.25) on a 1080 by 1920 canvas gives (540, 480).
			Vector3 normalizedCanvasPos = camera.WorldToViewportPoint(worldPos);
			return new Vector2(normalizedCanvasPos.x * view.CanvasRect.rect.size.x,
				normalizedCanvasPos.y * view.CanvasRect.rect.size.y);
		}
	}
}
