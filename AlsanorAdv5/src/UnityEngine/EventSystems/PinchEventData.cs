/*
 * Holds the event data for a two-pointer pinch gesture: the scale factor, the movement and the two
 * pointers.
 */
using UnityEngine;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Custom event data.
    /// </summary>
    public class PinchEventData : BaseEventData
    {
        public PinchEventData(EventSystem ES, float pinchFactor = 1.0f): base(ES)
        {
            this.pinchFactor = pinchFactor;
            this.pinchFactor = pinchFactor;
        }
        public float pinchFactor;

        /// <summary>
        /// The midpoint of the two pointers. Both entries in data must be set first, or reading
        /// this throws.
        /// </summary>
        public Vector2 position { get { return Vector2.Lerp(data[0].position, data[1].position, 0.5f); } }
        public Vector2 moveDelta;

        public PointerEventData[] data = new PointerEventData[2];
    }
}
