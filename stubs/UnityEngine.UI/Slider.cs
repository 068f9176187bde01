// Stands in for Unity uGUI's UnityEngine.UI.Slider: a value kept between min and max, raising onValueChanged when it changes,
// set by the finger as the engine's slider sets it (left to right): a press puts the value under the finger, and a drag
// moves it along the slider's area (the art's handle and fill are not at hand: the slider's own rect is that area).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public float minValue { get => m_MinValue; set { if (m_MinValue == value) return; m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { if (m_MaxValue == value) return; m_MaxValue = value; this.value = m_Value; } }

        public virtual float value
        {
            get => Mathf.Clamp(m_Value, m_MinValue, m_MaxValue);
            set
            {
                var v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_Value == v) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        bool MayDrag(PointerEventData eventData) => IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left;

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (!MayDrag(eventData)) return;
            base.OnPointerDown(eventData);
            UpdateDrag(eventData);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (MayDrag(eventData)) UpdateDrag(eventData);
        }

        // A slider follows the finger at once: no drag threshold.
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) => eventData.useDragThreshold = false;

        void UpdateDrag(PointerEventData eventData)
        {
            var area = transform as RectTransform;
            if (area == null || area.rect.size.x <= 0f) return;
            var local = EventSystem.ScreenToLocal(area, eventData.position) - area.rect.position;
            value = Mathf.Lerp(minValue, maxValue, Mathf.Clamp01(local.x / area.rect.size.x));
        }
    }
}
