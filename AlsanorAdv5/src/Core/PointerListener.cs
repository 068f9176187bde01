using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alsanor.Adv5.Core
{
	public class PointerListener : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		/// Passes pointer events up to the transform's parent if enabled.
		[SerializeField]
		protected bool bubbleEvents;

		/// A list of callbacks that will be notified when this part's IPointerClickHandler::OnPointerClick callback is invoked.
		public ListenerGroup<PointerEventData> onClick = new ListenerGroup<PointerEventData> ();
		/// A list of callbacks that will be notified when this part's IPointerDownHandler::OnPointerDown callback is invoked.
		public ListenerGroup<PointerEventData> onPointerDown = new ListenerGroup<PointerEventData> ();
		/// A list of callbacks that will be notified when this part's IPointerUpHandler::OnPointerUp callback is invoked.
		public ListenerGroup<PointerEventData> onPointerUp = new ListenerGroup<PointerEventData> ();

		/// Specifies if the listener may react to pointer input.
		/// This gets cascade from parents with enabled CanvasGroup.
		protected bool groupsAllowInteraction = true;

		/// Caches the components to prevent recurring allocations
		/// while searching for CanvasGroups.
		private readonly List<CanvasGroup> canvasGroupCache = new List<CanvasGroup> ();


		/// Forwards the received event data to all subscribed listeners
		public void OnPointerDown (PointerEventData eventData)
		{
			if (groupsAllowInteraction) {
				onPointerDown.InvokeAll (eventData);
			}

			//allow bubling the event to the parent
			if (bubbleEvents && transform.parent) {
				// ExecuteHierarchy walks up from the parent to the first handler, so the event is
				// handled once above this object even when this listener is blocked by a
				// CanvasGroup.
				ExecuteEvents.ExecuteHierarchy (transform.parent.gameObject, eventData, ExecuteEvents.pointerDownHandler);
			}
		}

		/// Forwards the received event data to all subscribed listeners
		public void OnPointerUp (PointerEventData eventData)
		{
			if (groupsAllowInteraction) {
				onPointerUp.InvokeAll (eventData);
			}

			//allow bubling the event to the parent
			if (bubbleEvents && transform.parent) {
				ExecuteEvents.ExecuteHierarchy (transform.parent.gameObject, eventData, ExecuteEvents.pointerUpHandler);
			}
		}

		/// Forwards the received event data to all subscribed listeners
		public void OnPointerClick (PointerEventData eventData)
		{
			if (groupsAllowInteraction) {
				onClick.InvokeAll (eventData);
			}

			//allow bubling the event to the parent
			if (bubbleEvents && transform.parent) {
				ExecuteEvents.ExecuteHierarchy (transform.parent.gameObject, eventData, ExecuteEvents.pointerClickHandler);
			}
		}

		/// Removes all registered listeners from every event group.
		public virtual void RemoveAllListeners ()
		{
			onClick.RemoveAllListeners ();
			onPointerDown.RemoveAllListeners ();
			onPointerUp.RemoveAllListeners ();
		}

		/// <summary>
		/// Walks up from this transform and stops at the first level whose group is not
		/// interactable or ignores parent groups, matching how Selectable handles CanvasGroups.
		/// </summary>
		protected override void OnCanvasGroupChanged ()
		{
			// Reset the cache of whether this listener is interactable by groups.
			bool forceInteractable = true;
			for (Transform t = transform; t != null; t = t.parent) {
				// GetComponents clears and refills the shared list, so no list is allocated per
				// level.
				t.GetComponents (canvasGroupCache);
				bool shouldBreak = false;
				for (var i = 0; i < canvasGroupCache.Count; i++) {
					if (!canvasGroupCache [i].interactable) {
						forceInteractable = false;
						shouldBreak = true;
					}
					if (canvasGroupCache [i].ignoreParentGroups) {
						shouldBreak = true;
					}
				}
				if (shouldBreak) {
					break;
				}
			}

			// With no CanvasGroup anywhere above, interaction stays allowed.
			this.groupsAllowInteraction = forceInteractable;
		}
	}
}
