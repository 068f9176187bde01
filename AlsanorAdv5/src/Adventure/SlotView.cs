using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// One inventory slot of the adventure UI: the picture of the pickup it holds, which the
    /// player drags out of it (its drags go to the listeners of its events).
    /// </summary>
    public class SlotView : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public Image Image;

        public readonly UnityEvent<PointerEventData> OnBeginDragAction = new UnityEvent<PointerEventData>();
        public readonly UnityEvent<PointerEventData> OnEndDragAction = new UnityEvent<PointerEventData>();

        public void OnBeginDrag(PointerEventData eventData)
        {
            OnBeginDragAction.Invoke(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            OnEndDragAction.Invoke(eventData);
        }
    }
}
