/*
 * Defers a toggle click until it is confirmed. The click is stored and announced with the current
 * state. ConfirmToggleChange then replays it through the base toggle, or CancelToggleChange drops
 * it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Alsanor.Adv5.Core
{
	
	public class ConfirmToggle : Toggle
	{
	
		private PointerEventData lastClick;
	
		public ClickEvent onBeforeToggleChanges = new ClickEvent();

		//---METHODS
		public override void OnPointerClick(PointerEventData eventData)
		{
			// Clicks that arrive while one is still awaiting an answer are ignored.
			if (lastClick == null)
			{
				lastClick = eventData;
				this.onBeforeToggleChanges.Invoke(this.isOn);
			}
		}
	
		public void ConfirmToggleChange()
		{
			base.OnPointerClick(lastClick);
			lastClick = null;
		}
	
		public void CancelToggleChange()
		{
			lastClick = null;
		}

		[System.Serializable]
		public class ClickEvent : UnityEngine.Events.UnityEvent<bool> { }
		
		
	}
}
