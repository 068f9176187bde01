/*
 * Shows tutorial gesture hints for tap, drag and pinch on a canvas, and keeps the tap and drag
 * hints pinned over targets drawn by other cameras. ShowTap and ShowDrag start a per-frame
 * coroutine, stored in updateFuture, that maps a world point through its render camera to screen
 * space and back through the UI camera. Each of these calls, HideAll and Dispose first dispose the
 * previous coroutine. Init sets the canvas sorting order and hides all three hints instantly.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
	public class FunnelSceneGesturesController : SceneController<FunnelSceneGesturesController, FunnelSceneGesturesRoot>
	{
		private const float FadeDuration = .3f;
		/// <summary>
		/// Handle to the tap or drag tracking coroutine. It is replaced by each ShowTap or ShowDrag
		/// call and disposed in HideAll and Dispose.
		/// </summary>
		private Future<object> updateFuture;
		private readonly int ZoomIn = Animator.StringToHash("zoom_in");
		private readonly int ZoomOut = Animator.StringToHash("zoom_out");

		[Inject]
		public UICameraService UiCameraService { private get; set; }

		/// <summary>
		/// True while any of the three hint objects is active. HideAll only makes this false once
		/// its fade sequence completes.
		/// </summary>
		public bool IsActive => SceneRoot.Tap.gameObject.activeInHierarchy ||
								SceneRoot.Drag.gameObject.activeInHierarchy ||
								SceneRoot.Pinch.gameObject.activeInHierarchy;

		public IEnumerator Init(int sortingOrder)
		{
			SceneRoot.Canvas.sortingOrder = sortingOrder;
			return HideAll(animated: false);
		}

		public override void Dispose()
		{
			updateFuture.SafeDispose();
			base.Dispose();
		}

		public IEnumerator HideAll(bool animated = true)
		{
			updateFuture.SafeDispose();

			// All three fades run in parallel. With animated false their duration is 0, and the
			// objects are deactivated only in OnComplete.
			Sequence seq = DOTween.Sequence()
				.Join(SceneRoot.Tap.DOFade(0f, !animated ? 0f : FadeDuration))
				.Join(SceneRoot.Drag.DOFade(0f, !animated ? 0f : FadeDuration))
				.Join(SceneRoot.Pinch.DOFade(0f, !animated ? 0f : FadeDuration))
				.OnComplete(() =>
				{
					SceneRoot.Tap.gameObject.SetActive(false);
					SceneRoot.Drag.gameObject.SetActive(false);
					SceneRoot.Pinch.gameObject.SetActive(false);
				});
			return seq.Await();
		}

		public void ShowTap(Vector3 targetWorldPosition, Camera targetRenderCamera = null, bool flipX = false)
		{
			updateFuture.SafeDispose();

			if (targetRenderCamera == null)
			{
				targetRenderCamera = UiCameraService.UICamera;
			}

			// Negates the x scale only when its sign disagrees with flipX, so repeated calls keep
			// the same facing: scale.x 1 with flipX true becomes -1, and a second call with flipX
			// true leaves it at -1.
			if (flipX && SceneRoot.Tap.transform.localScale.x > 0 ||
				!flipX && SceneRoot.Tap.transform.localScale.x < 0)
			{
				SceneRoot.Tap.transform.localScale = new Vector3(-SceneRoot.Tap.transform.localScale.x,
					SceneRoot.Tap.transform.localScale.y, SceneRoot.Tap.transform.localScale.z);
			}

			SceneRoot.Tap.gameObject.SetActive(true);
			SceneRoot.Tap.DOFade(1f, FadeDuration);

			updateFuture = this.UpdateTapPosition(targetWorldPosition, targetRenderCamera).StartAndCatch();
		}

		public void ShowDrag(Vector3 fromWorldPosition, Vector3 toWorldPosition, Camera fromRenderCamera = null,
			Camera toRenderCamera = null)
		{
			updateFuture.SafeDispose();

			if (fromRenderCamera == null)
			{
				fromRenderCamera = UiCameraService.UICamera;
			}

			if (toRenderCamera == null)
			{
				toRenderCamera = UiCameraService.UICamera;
			}

			SceneRoot.Drag.gameObject.SetActive(true);
			SceneRoot.Drag.DOFade(1f, FadeDuration);

			updateFuture = this.UpdateDragPosition(fromWorldPosition, toWorldPosition, fromRenderCamera, toRenderCamera)
				.StartAndCatch();
		}

		public IEnumerator ShowPinchToZoom()
		{
			Vector2 startPosition = Vector2.one;
			bool zoomIn = true;

			SceneRoot.PinchRectTransform.anchoredPosition = startPosition;
			SceneRoot.Pinch.gameObject.SetActive(true);
			// zoomIn is fixed to true, so this always fires the zoom_in trigger.
			SceneRoot.PinchAnimator.SetTrigger(zoomIn ? ZoomIn : ZoomOut);

			return SceneRoot.Pinch.DOFade(1f, FadeDuration).WaitForCompletion().Yield();
		}

		private IEnumerator UpdateTapPosition(Vector3 targetWorldPosition, Camera renderCamera)
		{
			// Unity's overloaded null check makes this false once the scene root is destroyed,
			// which ends the loop.
			while (SceneRoot.gameObject != null)
			{
				SceneRoot.TapRectTransform.position =
					TransformFromRenderWorldspaceToCanvasWorldspace(targetWorldPosition, renderCamera);
				SceneRoot.TapRectTransform.SetLocalZValueToZero();
				yield return null;
			}
		}

		private IEnumerator UpdateDragPosition(Vector3 fromWorldPosition, Vector3 toWorldPosition,
			Camera fromRenderCamera, Camera toRenderCamera)
		{
			while (SceneRoot.gameObject != null)
			{
				var from = TransformFromRenderWorldspaceToCanvasWorldspace(fromWorldPosition, fromRenderCamera);
				var to = TransformFromRenderWorldspaceToCanvasWorldspace(toWorldPosition, toRenderCamera);
				SceneRoot.DragRectTransform.position = from;
				// Divides by the canvas scale to turn the world-space span into canvas units, and
				// the Vector2 conversion drops z: from (0,0) to (2,1) with scale 0.01 gives a size
				// of (200,100).
				SceneRoot.DragRectTransform.sizeDelta = (to - from) / SceneRoot.Canvas.transform.localScale.x;
				yield return null;
			}
		}

		private Vector3 TransformFromRenderWorldspaceToCanvasWorldspace(Vector3 targetWorldPosition,
			Camera renderCamera)
		{
			// The round trip through screen pixels lets a point drawn by any camera be placed
			// under the UI camera.
			var targetScreenPosition = renderCamera.WorldToScreenPoint(targetWorldPosition);
			return UiCameraService.UICamera.ScreenToWorldPoint(targetScreenPosition);
		}
	}
}
