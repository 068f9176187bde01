/*
 * Extends the UI Slider with a serialized release event that passes the slider's value after the
 * base class handles pointer-up, so listeners can react once per drag.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Alsanor.Adv5.Core
{
    public class BetterSlider : Slider
    {
        [Space]
        [SerializeField]
        private SliderEvent m_OnSliderReleased = new SliderEvent();

        public SliderEvent onSliderReleased
        {
            get { return m_OnSliderReleased; }
            set { m_OnSliderReleased = value; }
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            onSliderReleased.Invoke(value);
        }
    }
}
