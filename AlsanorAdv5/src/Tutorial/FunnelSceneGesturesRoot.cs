/*
 * Scene references for the gesture hints: each hint has a CanvasGroup to fade it and a
 * RectTransform to place it, and pinch also has an Animator.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
	public class FunnelSceneGesturesRoot : SceneRoot<FunnelSceneGesturesRoot, FunnelSceneGesturesController>
	{
		public CanvasGroup Tap;
		public RectTransform TapRectTransform;

		public CanvasGroup Drag;
		public RectTransform DragRectTransform;

		public CanvasGroup Pinch;
		public RectTransform PinchRectTransform;
		public Animator PinchAnimator;
	}
}
