using UnityEngine;
using System.Collections.Generic;
using Alsanor.UnityFramework;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;

namespace Alsanor.Adv5.Core
{
	/// <summary>
	/// Tells a scroll gesture along the list axis from a sideways drag of an item, and reports
	/// drags through its own listener groups instead of scrolling.
	/// </summary>
	public class DraggableScrollRect : ScrollRect, IPointerUpHandler, IPointerExitHandler
	{
		/// The pixel length the dragged cursor has to reach until scrolling or dragging has been detected of.
		public float DragThreshold = 50f;

		/// Determines if the ScrollRect should be scrolled by dragging events.
		public bool IsScrollingEnabled = true;


		/// A list of callbacks that will be notified when this container's DraggableScrollRect::OnBeginDrag callback is invoked.
		public ListenerGroup<PointerEventData> onBeginDrag = new ListenerGroup<PointerEventData>();
		/// A list of callbacks that will be notified when this container's DraggableScrollRect::OnDrag callback is invoked.
		public ListenerGroup<PointerEventData> onDrag = new ListenerGroup<PointerEventData>();
		/// A list of callbacks that will be notified when this container's DraggableScrollRect::OnEndDrag callback is invoked.
		public ListenerGroup<PointerEventData> onEndDrag = new ListenerGroup<PointerEventData>();
		/// A list of callbacks that will be notified when this container's DraggableScrollRect::OnPointerUp callback is invoked.
		public ListenerGroup<PointerEventData> onPointerUp = new ListenerGroup<PointerEventData>();


		private Camera uiCamera;
		private float dragThreshold;

		private bool isDraggingEnabled;

		private bool isInteracting;
		private bool isScrolling;
		private bool isDragging;
		private Vector2 dragStartPosition;
		private Vector2 dragPressedPosition;
		private PointerEventData lastEventData;

		/// Specifies if the listener may react to pointer input.
		/// This gets cascade from parents with enabled CanvasGroup.
		private bool groupsAllowInteraction = true;

		/// Caches the components to prevent recurring allocations
		/// while searching for CanvasGroups.
		private readonly List<CanvasGroup> canvasGroupCache = new List<CanvasGroup>();


		protected override void Start()
		{
			// First() throws when no Canvas is above this object.
			Canvas uiCanvas = this.transform.GetComponentsInParent<Canvas>(true).First();
			uiCamera = uiCanvas.worldCamera;

			if (uiCamera)
			{
				// Scales the threshold by canvas scale over the camera viewport height; with
				// scaleFactor 2 and rect.height 1 the 50 pixel default becomes 100.
				float scale = uiCanvas.scaleFactor / uiCamera.rect.height;
				dragThreshold = DragThreshold * scale;
			}
			else
			{
				dragThreshold = DragThreshold;
			}
		}

		public void SetDragThreshold(float value)
		{
			dragThreshold = value;
		}

		protected override void OnEnable ()
		{
			// Dragging must be enabled again after each enable, and interaction state from before
			// the disable is dropped.
			isDraggingEnabled = false;

			isInteracting = false;
			isScrolling = false;
			isDragging = false;
			
			base.OnEnable ();
		}

		protected override void OnDisable ()
		{
			if (isDragging)
			{
				// Listeners get a closing event so a drag in progress does not stay open after the
				// disable.
				onEndDrag.InvokeAll(lastEventData);
			}

			base.OnDisable ();
		}

		/// Enables/disables the drag gesture in scroll rects content which can be
		/// used to scroll/drag contents in list like UI.
		public void EnableDragging(bool status)
		{
			isDraggingEnabled = status;
		}

		/// Removes all registered listeners from every event group.
		public void RemoveAllListeners()
		{
			onBeginDrag.RemoveAllListeners();
			onDrag.RemoveAllListeners();
			onEndDrag.RemoveAllListeners();
			onPointerUp.RemoveAllListeners();
		}


		/// Try scrolling regardless of dragging threshold
		public override void OnBeginDrag(PointerEventData eventData)
		{
			isInteracting = true;

			base.OnBeginDrag(eventData);

			dragStartPosition = eventData.pressPosition;
			lastEventData = eventData;
		}

		/// Scrolls / drags the container in pointer's movement direction.
		public override void OnDrag(PointerEventData eventData)
		{
			// Scrolling continues until a drag is detected, so movement below the threshold still
			// scrolls the content.
			if (!isDragging && IsScrollingEnabled)
			{
				base.OnDrag(eventData);
			}

			if (!isScrolling && !isDragging)
			{
				Vector2 dragDelta = eventData.position - dragStartPosition;

				if (dragDelta.magnitude > dragThreshold)
				{
					// The gesture type is fixed once, on the first move past the threshold, and
					// holds until OnEndDrag.
					isScrolling = IsScrolling(dragDelta);
					isDragging = isDraggingEnabled && !isScrolling;

					if (isDragging)
					{
						dragPressedPosition = GetDragPressedPosition(eventData.position);
						// Press position is moved onto the list axis, so listeners measure the
						// drag only across the scroll direction.
						eventData.pressPosition = dragPressedPosition;

						onBeginDrag.InvokeAll(eventData);
					}
				}
			}
			else if (isDragging)
			{
				eventData.pressPosition = dragPressedPosition;
				onDrag.InvokeAll(eventData);
			}

			lastEventData = eventData;
		}

		/// Invoke OnEndDrag with the actual pressPosition
		public override void OnEndDrag(PointerEventData eventData)
		{
			base.OnEndDrag(eventData);

			if (isDragging)
			{
				eventData.pressPosition = dragPressedPosition;
				onEndDrag.InvokeAll(eventData);
			}

			// Pointer-up is raised here because OnPointerUp skips it while an interaction is
			// active.
			onPointerUp.InvokeAll(eventData);

			isScrolling = false;
			isDragging = false;
			isInteracting = false;

			lastEventData = eventData;
		}

		/// Forwards the received event data to all subscribed listeners
		public void OnPointerUp (PointerEventData eventData)
		{
			//the OnPointerUp method will be executed, but the OnPointerDown will be consumed, sometimes.
			//also the OnPointerUp is expected to be behind of all other events, the the consumer of PointerListener
			//expects it as well.
			//that is why a call coming from the upwards realizing OnPointerUp will only be forwarded if this scroll rect
			//did not receive an active interaction.
			if(!isInteracting && groupsAllowInteraction)
				onPointerUp.InvokeAll(eventData);

			//allow bubling the event to the parent
			if (transform.parent) {
				// The scroll rect passes pointer-up to its parent as a click event, not as a
				// pointer-up event.
				ExecuteEvents.ExecuteHierarchy (transform.parent.gameObject, eventData, ExecuteEvents.pointerClickHandler);
			}
		}

		/// Invokes the drag event in complimentary direction if the pointer exits the scroll rect
		public void OnPointerExit(PointerEventData eventData)
		{
			// A pointer leaving across the side (right edge for vertical lists, top for
			// horizontal) before the threshold was reached turns the gesture into a drag.
			if (isInteracting && groupsAllowInteraction && isDraggingEnabled && !isDragging && ExitedSidewards(eventData.position))
			{
				//the user really wants to drag the container
				//  -> invoke OnBeginDrag with actual pressPosition
				//  -> if necessary invoke OnDrag on every update/mouse movement right after
				isScrolling = false;
				isDragging = true;

				dragPressedPosition = GetDragPressedPosition(eventData.position);
				eventData.pressPosition = dragPressedPosition;

				onBeginDrag.InvokeAll(eventData);
			}
		}

		protected override void OnCanvasGroupChanged ()
		{
			// Reset the cache of whether this listener is interactable by groups.
			bool forceInteractable = true;
			for (Transform t = transform; t != null; t = t.parent) 
			{
				t.GetComponents(canvasGroupCache);
				bool shouldBreak = false;
				for (var i = 0; i < canvasGroupCache.Count; i++) 
				{
					if (!canvasGroupCache[i].interactable) 
					{
						forceInteractable = false;
						shouldBreak = true;
					}

					if (canvasGroupCache[i].ignoreParentGroups) 
					{
						shouldBreak = true;
					}
				}

				if (shouldBreak) 
				{
					break;
				}
			}

			this.groupsAllowInteraction = forceInteractable;
		}


		private bool IsScrolling(Vector2 delta)
		{
			// Movement along the scroll axis counts as scrolling; a diagonal of equal length on
			// both axes counts as dragging.
			return vertical? Mathf.Abs(delta.y) > Mathf.Abs(delta.x) : Mathf.Abs(delta.x) > Mathf.Abs(delta.y);
		}

		private Vector2 GetDragPressedPosition(Vector2 pointerPosition)
		{
			return vertical? new Vector2(dragStartPosition.x, pointerPosition.y) : new Vector2(pointerPosition.x, dragStartPosition.y);
		}

		private bool ExitedSidewards(Vector2 pointerPosition)
		{
			// Without a world camera there is no conversion from screen to local space, so
			// sideways exit is never detected.
			if (uiCamera != null)
			{
				bool exitedSidewards;

				if (vertical)
				{
					Vector3 localPointerPosition = transform.InverseTransformPoint(uiCamera.ScreenToWorldPoint(pointerPosition));
					exitedSidewards = localPointerPosition.x >= ((RectTransform)this.transform).rect.xMax;
				}
				else
				{
					Vector3 localPointerPosition = transform.InverseTransformPoint(uiCamera.ScreenToWorldPoint(pointerPosition));
					exitedSidewards = localPointerPosition.y >= ((RectTransform)this.transform).rect.yMax;
				}

				return exitedSidewards;
			}

			return false;
		}
	}
}
