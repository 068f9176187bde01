/*
 * Forwards the pointer and pinch events that the event system delivers to this object into public
 * UnityEvents, so other code subscribes with AddListener instead of implementing the handler
 * interfaces. Every handler checks enabled first, so a disabled component raises none of its
 * events. Scroll is the only gesture with state. OnScroll stores the latest event and flags the
 * frame, and LateUpdate fires the end-scroll event in the first frame without a scroll. OnDisable
 * clears that state, so a scroll cut off by disabling never reports its end later.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Collects the touch gestures on its object (taps, presses, drags, mouse-wheel scrolls and
    /// pinches) and hands each to the listeners of its event, so controllers that are not
    /// components can follow them. A scroll has no end event of its own: it counts as ended in the
    /// first frame without a scroll after one.
    /// </summary>
    public class TouchInteractionReceiver : MonoBehaviour,
        IPointerClickHandler, IPointerDownHandler, IPointerUpHandler,
        IBeginDragHandler, IDragHandler, IEndDragHandler,
        IScrollHandler,
        IBeginPinchHandler, IPinchHandler, IEndPinchHandler
    {
        /// <summary>
        /// The events are readonly and created when the component is constructed, so the instances
        /// never change and listeners can subscribe at any time.
        /// </summary>
        public readonly UnityEvent<PointerEventData> OnPointerClickAction = new UnityEvent<PointerEventData>();
        public readonly UnityEvent<PointerEventData> OnPointerDownAction = new UnityEvent<PointerEventData>();
        public readonly UnityEvent<PointerEventData> OnPointerUpAction = new UnityEvent<PointerEventData>();
        public readonly UnityEvent<PointerEventData> OnBeginDragAction = new UnityEvent<PointerEventData>();
        public readonly UnityEvent<PointerEventData> OnDragAction = new UnityEvent<PointerEventData>();
        public readonly UnityEvent<PointerEventData> OnEndDragAction = new UnityEvent<PointerEventData>();
        public readonly UnityEvent<PointerEventData> OnScrollAction = new UnityEvent<PointerEventData>();
        /// <summary>
        /// This event is raised from LateUpdate rather than from an event-system callback, and it
        /// carries the last scroll event received.
        /// </summary>
        public readonly UnityEvent<PointerEventData> OnEndScrollAction = new UnityEvent<PointerEventData>();
        public readonly UnityEvent<PinchEventData> OnBeginPinchAction = new UnityEvent<PinchEventData>();
        public readonly UnityEvent<PinchEventData> OnPinchAction = new UnityEvent<PinchEventData>();
        public readonly UnityEvent<PinchEventData> OnEndPinchAction = new UnityEvent<PinchEventData>();

        /// <summary>
        /// Holds the latest scroll event that has not yet been reported as ended; it is null when
        /// no scroll is open.
        /// </summary>
        private PointerEventData lastScrollEvent;
        /// <summary>
        /// Set by OnScroll and cleared by LateUpdate in the same frame, which marks the scroll as
        /// still going on.
        /// </summary>
        private bool scrolledThisFrame;

        /// <summary>
        /// A tap: the engine also clicks an object that was dragged and let go over itself, which
        /// is a drag, not a tap.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (enabled && !eventData.dragging)
            {
                OnPointerClickAction.Invoke(eventData);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (enabled)
            {
                OnPointerDownAction.Invoke(eventData);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (enabled)
            {
                OnPointerUpAction.Invoke(eventData);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (enabled)
            {
                OnBeginDragAction.Invoke(eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (enabled)
            {
                OnDragAction.Invoke(eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (enabled)
            {
                OnEndDragAction.Invoke(eventData);
            }
        }

        public void OnScroll(PointerEventData eventData)
        {
            if (enabled)
            {
                // Each scroll overwrites the stored event, so the end event carries the position
                // and delta of the final scroll step.
                lastScrollEvent = eventData;
                scrolledThisFrame = true;
                OnScrollAction.Invoke(eventData);
            }
        }

        public void OnBeginPinch(PinchEventData eventData)
        {
            if (enabled)
            {
                OnBeginPinchAction.Invoke(eventData);
            }
        }

        public void OnPinch(PinchEventData eventData)
        {
            if (enabled)
            {
                OnPinchAction.Invoke(eventData);
            }
        }

        public void OnEndPinch(PinchEventData eventData)
        {
            if (enabled)
            {
                OnEndPinchAction.Invoke(eventData);
            }
        }

        /// <summary>
        /// Suppose scrolls arrive in frames 1 and 2 and none in frame 3. LateUpdate in frames 1 and
        /// 2 only clears the flag. In frame 3 it finds the flag false and an event stored, so it
        /// fires the end once; frame 4 finds nothing stored. This relies on OnScroll arriving
        /// before LateUpdate within a frame.
        /// </summary>
        private void LateUpdate()
        {
            if (scrolledThisFrame)
            {
                scrolledThisFrame = false;
                return;
            }

            if (lastScrollEvent != null)
            {
                // The event is copied and the field cleared before the listeners run. The end
                // therefore fires exactly once, and a scroll recorded during the call starts a new
                // one.
                var scrollEvent = lastScrollEvent;
                lastScrollEvent = null;
                OnEndScrollAction.Invoke(scrollEvent);
            }
        }

        private void OnDisable()
        {
            scrolledThisFrame = false;
            lastScrollEvent = null;
        }
    }
}
