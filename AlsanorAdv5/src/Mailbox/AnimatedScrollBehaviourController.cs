/*
 * Drives a scroll whose items are posed by scrubbing timeline directors instead of moving
 * transforms. The view's ScrollPos is the one shared value: Update sets each director's time from
 * it, drags and wheel events received while Display's listeners are attached move it and a
 * smoothed velocity, and EndDragCoroutine eases it onto a slot. Setup must run before Update,
 * scrolling or gap-closing, since they read the director list; CloseGapAtIndex pauses Update until
 * the next Setup.
 */
namespace Alsanor.Adv5.Mailbox
{
	using Coroutines = Alsanor.Coroutines.Coroutines;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using DG.Tweening;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.Playables;
	using Alsanor.Adv5.Core;
	using Alsanor.Coroutines;

	public class AnimatedScrollBehaviourController : IDisposable
	{
		private const int ScrollHeightInPixels = 2463;
		private const float SpacingAsPercent = 0.19f;
		/// <summary>
		/// ScrollPos of index 0, and the clip time a focused item always rests at.
		/// </summary>
		private const float MaxPos = 1.41f;
		private const float MinScrollSpeed = 0.0004f;
		private const float MaxScrollWheelDelta = 1f;
		private const float SmoothTime = 0.15f;
		private const float CloseGapDuration = 0.5f;
		private const float MaxVelocity = 4f;
		private const float Impulse = 15f;

		private readonly AnimatedScrollBehaviourView view;
		private readonly Camera camera;

		private float scale = 1f;
		private float lastScrollPos;
		private int scrollIndex;
		private bool paused;
		private List<PlayableDirector> directors;
		/// <summary>
		/// Holds the running settle coroutine started by a drag, a wheel event or AnimateToIndex;
		/// IsSlowingDown is just its presence.
		/// </summary>
		private OptionalResult<Future<object>> dragCoroutine;

		public AnimatedScrollBehaviourController(AnimatedScrollBehaviourView view, Camera camera)
		{
			this.camera = camera;
			this.view = view;
			this.SetScrollPos(MaxPos);
		}

		public void Setup()
		{
			// Director order from GetComponentsInChildren fixes each item's index. A running
			// settle is disposed first so it stops writing ScrollPos, and the scroll returns to
			// index 0 unpaused.
			if(this.directors != null)
			{
		 		this.directors.Clear();
			}
			this.dragCoroutine.SafeDispose();
			this.directors = this.view.GetComponentsInChildren<PlayableDirector>().ToList();
			this.SetScrollPos(MaxPos);
			this.paused = false;
		}

		public void Update()
		{
			if (this.paused || this.directors == null)
			{
				return;
			}
			for (int i = 0; i < this.directors.Count; i++)
			{
				// Directors destroyed since Setup compare equal to null and are skipped.
				if (this.directors[i] == null)
				{
					continue;
				}
				this.directors[i].time = this.GetAnimationTimeForIndex(i);
				this.directors[i].Play();
			}
		}

		/// <summary>
		/// Example, scale 1, 2 s clip, ScrollPos = GetPosition(3) = 1.41 − 0.38·3 = 0.27: index 3
		/// gets 1.41, index 4 gets 1.79, index 0 gets 0.27. The focused item thus sits at 1.41,
		/// with neighbours one spacing apart, clamped to the clip.
		/// </summary>
		private float GetAnimationTimeForIndex(int index)
		{
			float pos = SpacingAsPercent * this.scale * index;
			float time = this.view.ScrollPos + (pos * this.view.Clip.length);
			return Mathf.Clamp(time, 0f, this.view.Clip.length);
		}

		/// <summary>
		/// Tweens each director over 0.5 s to a neighbouring slot's time: items after the removed
		/// index take the previous slot and earlier ones stay. If the last index is removed, all of
		/// them shift one slot the other way. The returned wait matches the tween.
		/// </summary>
		public IEnumerator CloseGapAtIndex(int index)
		{
			this.paused = true;
			for (int i = 0; i < this.directors.Count; i++)
			{
				this.directors[i].Pause();
				bool isIndexTheLastOne = index == this.directors.Count - 1;
				int targetIndex = i + (isIndexTheLastOne ? 1 : (i <= index ? 0 : -1));
				float targetTime = this.GetAnimationTimeForIndex(targetIndex);
				TweenDirectorTime(this.directors[i], targetTime, CloseGapDuration).StartAndCatch();
			}
			return Coroutines.Yield(new WaitForSeconds(CloseGapDuration));
		}

		private static IEnumerator TweenDirectorTime(PlayableDirector director, float targetTime, float duration)
		{
			float startTime = (float)director.time;
			float travel = targetTime - (float)director.time;
			float time = 0f;
			while (travel != 0 && time < duration)
			{
				time += Time.deltaTime;
				director.time = DOVirtual.EasedValue(startTime, targetTime, (time / duration), Ease.OutSine);
				director.Play();
				yield return AwaitConstants.WaitForEndOfFrame;
			}
			director.Pause();
		}

		public bool IsScrolling()
		{
			return this.IsSlowingDown() || !Mathf.Approximately(this.view.Velocity, 0f);
		}

		public void Dispose()
		{
			this.dragCoroutine.SafeDispose();
			this.RemoveListeners();
		}

		/// <summary>
		/// When no settle runs, snaps to the closest slot, found with the new spacing.
		/// </summary>
		public void SetScale(float scale)
		{
			this.scale = scale;
			if (!this.dragCoroutine.HasValue)
			{
				this.FocusOnIndex(this.GetCurrentIndex());
			}
		}

		public void FocusOnIndex(int index, float offset = 0f)
		{
			this.SetScrollPos(this.GetPosition(index) + offset);
			this.Update();
		}

		/// <summary>
		/// Returns the settle for the caller to run without storing it, so IsSlowingDown ignores
		/// it; an inactive container yields an empty coroutine.
		/// </summary>
		public IEnumerator AnimateToIndexAndWait(int index)
		{
			if (!this.view.ContentContainer.gameObject.activeInHierarchy)
			{
				return Coroutines.Empty();
			}
			this.lastScrollPos = this.view.ScrollPos;

			return this.EndDragCoroutine(index);
		}

		public void AnimateToIndex(int index)
		{
			if (!this.view.ContentContainer.gameObject.activeInHierarchy)
			{
				return;
			}
			this.lastScrollPos = this.view.ScrollPos;
			this.dragCoroutine = this.EndDragCoroutine(index).StartAndCatch();
		}

		public void Hide()
		{
			this.RemoveListeners();
		}

		public void Display()
		{
			this.AddListeners();
		}

		public int GetCurrentIndex()
		{
			return this.GetClosestIndex(this.view.ScrollPos);
		}

		private void RemoveListeners()
		{
			this.view.TouchInteractionReceiver.OnBeginDragAction.RemoveListener(this.OnBeginDragAction);
			this.view.TouchInteractionReceiver.OnDragAction.RemoveListener(this.OnDragAction);
			this.view.TouchInteractionReceiver.OnEndDragAction.RemoveListener(this.OnEndDragAction);
			this.view.TouchInteractionReceiver.OnPointerDownAction.RemoveListener(this.OnPointerDownAction);
			this.view.TouchInteractionReceiver.OnScrollAction.RemoveListener(this.OnScrollAction);
			this.view.TouchInteractionReceiver.OnEndScrollAction.RemoveListener(this.OnEndScrollAction);
		}

		private void AddListeners()
		{
			this.view.TouchInteractionReceiver.OnBeginDragAction.AddListener(this.OnBeginDragAction);
			this.view.TouchInteractionReceiver.OnDragAction.AddListener(this.OnDragAction);
			this.view.TouchInteractionReceiver.OnEndDragAction.AddListener(this.OnEndDragAction);
			this.view.TouchInteractionReceiver.OnPointerDownAction.AddListener(this.OnPointerDownAction);
			this.view.TouchInteractionReceiver.OnScrollAction.AddListener(this.OnScrollAction);
			this.view.TouchInteractionReceiver.OnEndScrollAction.AddListener(this.OnEndScrollAction);
		}

		/// <summary>
		/// The clamped wheel delta picks a target slot. A different slot than last time cancels any
		/// settle; the same slot with none running nudges ScrollPos by 1% of the raw delta. A
		/// settle toward that slot then starts unless one is running.
		/// </summary>
		private void OnScrollAction(PointerEventData pointerEventData)
		{
			float scrollDelta = Mathf.Clamp(pointerEventData.scrollDelta.y, -MaxScrollWheelDelta, MaxScrollWheelDelta);
			int index = this.GetClosestIndex(this.view.ScrollPos + scrollDelta);
			if (this.scrollIndex != index)
			{
				this.CancelDrag();
			}
			else if (!this.dragCoroutine.HasValue)
			{
				this.SetScrollPos(this.view.ScrollPos + (pointerEventData.scrollDelta.y * 0.01f));
				this.UpdateVelocity();
			}
			if (!this.dragCoroutine.HasValue)
			{
				this.scrollIndex = index;
				this.dragCoroutine = this.EndDragCoroutine(this.scrollIndex).StartAndCatch();
			}
		}

		private void OnEndScrollAction(PointerEventData pointerEventData)
		{
			// −1 matches no slot, so the next wheel event counts as new.
			this.scrollIndex = -1;
		}

		private void OnDragAction(PointerEventData data)
		{
			this.SetScrollPos(this.view.ScrollPos + (this.GetChangeInWorldYPosition(data) / ScrollHeightInPixels));
			this.UpdateVelocity();
		}

		private void OnBeginDragAction(PointerEventData obj)
		{
			// Reset so the first drag step's velocity reflects only this drag.
			this.CancelDrag();
			this.lastScrollPos = this.view.ScrollPos;
			this.view.Velocity = 0f;
		}

		private void OnEndDragAction(PointerEventData data)
		{
			this.dragCoroutine = this.EndDragCoroutine().StartAndCatch();
		}

		private void OnPointerDownAction(PointerEventData pointerEventData)
		{
			this.CancelDrag();
		}

		private void CancelDrag()
		{
			if (!this.IsSlowingDown())
			{
				return;
			}
			this.dragCoroutine.SafeDispose();
			this.dragCoroutine = OptionalResult<Future<object>>.None;
			this.view.Velocity = 0f;
		}

		/// <summary>
		/// Example: moved 0.02 since the last call, deltaTime 0.016, old velocity 0.5: impulse
		/// 15·0.02/1.016 ≈ 0.295, velocity 0.8·0.295 + 0.2·0.5 ≈ 0.336, then capped at ±4.
		/// </summary>
		private void UpdateVelocity()
		{
			float deltaTime = Time.deltaTime;
			float diff = this.view.ScrollPos - this.lastScrollPos;
			this.lastScrollPos = this.view.ScrollPos;

			float impulse = Impulse * diff / (1f + deltaTime);

			this.view.Velocity = (0.8f * impulse) + (0.2f * this.view.Velocity);
			this.view.Velocity = Mathf.Clamp(this.view.Velocity, -MaxVelocity, MaxVelocity);
		}

		/// <summary>
		/// Aims 80% of the velocity ahead (velocity 1 from ScrollPos 1.0 aims at 1.8) and picks
		/// that slot unless forceCenterIndex is 0 or more. It then SmoothDamps using the view's
		/// Velocity until within MinScrollSpeed and snaps exactly.
		/// </summary>
		private IEnumerator EndDragCoroutine(int forceCenterIndex = -1)
		{
			var amplitude = 0.8f * this.view.Velocity;
			var scrollTarget = this.view.ScrollPos + amplitude;
			int targetIndex = forceCenterIndex < 0 ? this.GetClosestIndex(scrollTarget) : forceCenterIndex;
			scrollTarget = this.GetPosition(targetIndex);

			do
			{
				float newPosition = Mathf.SmoothDamp(this.view.ScrollPos, scrollTarget, ref this.view.Velocity, SmoothTime);
				this.SetScrollPos(newPosition);
				yield return AwaitConstants.WaitForEndOfFrame;
			}
			while (Mathf.Abs(scrollTarget - this.view.ScrollPos) > MinScrollSpeed);
			this.view.Velocity = 0f;
			this.SetScrollPos(scrollTarget);

			// Clears the stored settle so IsScrolling can turn false.
			this.CancelDrag();
		}

		private void SetScrollPos(float pos)
		{
			this.view.ScrollPos = pos;
		}

		private float GetChangeInWorldYPosition(PointerEventData data)
		{
			var scrollStartPos = this.camera.ScreenToWorldPoint(data.position);
			var scrollEndPos = this.camera.ScreenToWorldPoint(data.position + data.delta);
			return (scrollStartPos - scrollEndPos).y;
		}

		private bool IsSlowingDown()
		{
			return this.dragCoroutine.HasValue;
		}

		/// <summary>
		/// Ties keep the lower index; a null or empty director list gives 0.
		/// </summary>
		private int GetClosestIndex(float target)
		{
			int result = 0;
			if (this.directors.IsNullOrEmpty())
			{
				return result;
			}

			float minDistance = float.MaxValue;
			for (int i = 0; i < this.directors.Count; i++)
			{
				float position = this.GetPosition(i);
				float distance = Mathf.Abs(position - target);
				if (distance < minDistance)
				{
					minDistance = distance;
					result = i;
				}
			}
			return result;
		}

		/// <summary>
		/// Slots descend from MaxPos: scale 1 with a 2 s clip gives 1.41, 1.03, 0.65.
		/// </summary>
		private float GetPosition(int index)
		{
			return MaxPos - SpacingAsPercent * this.scale * this.view.Clip.length * index;
		}
	}
}
