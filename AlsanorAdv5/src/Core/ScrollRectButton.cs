/*
 * A Button that, after its own press handling, passes pointer down and up events on to the first
 * handler found from its parent upward, such as an enclosing scroll rect.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Alsanor.Adv5.Core
{
	public class ScrollRectButton : Button
	{
		public override void OnPointerDown (PointerEventData eventData)
		{
			base.OnPointerDown (eventData);

			ExecuteEvents.ExecuteHierarchy (transform.parent.gameObject, eventData, ExecuteEvents.pointerDownHandler);
		}

		public override void OnPointerUp (PointerEventData eventData)
		{
			base.OnPointerUp (eventData);

			ExecuteEvents.ExecuteHierarchy (transform.parent.gameObject, eventData, ExecuteEvents.pointerUpHandler);
		}
	}
}
