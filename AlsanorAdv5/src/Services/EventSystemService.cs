/*
 * Sets the Unity EventSystem drag threshold from a physical distance of 0.15 inch, converted to
 * pixels using the screen dpi. Callers can later scale the threshold, restore it, or enable and
 * disable the EventSystem. Init must be called first; until an EventSystem is set, the other
 * methods do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alsanor.Adv5.Services
{
    public class EventSystemService
    {
        const float PhysicalDragThresholdSizeInInch = 0.15f;
        
        EventSystem eventSystem;
        int initialDragThreshold;

        public EventSystemService()
        {
        }

        public void Init(EventSystem eventSystem)
        {
            this.eventSystem = eventSystem;
            this.InitDragThreshold();
        }

        void InitDragThreshold()
        {
            // For example, 320 dpi gives FloorToInt(320 × 0.15) = 48 px. When Screen.dpi reports 0
            // (unknown), a fixed 20 px is used.
            initialDragThreshold = Screen.dpi > 0 ? Mathf.FloorToInt(Screen.dpi * PhysicalDragThresholdSizeInInch) : 20;
            eventSystem.pixelDragThreshold = initialDragThreshold;
        }

        public void EnableEventSystem()
        {
            if (eventSystem != null)
            {
                eventSystem.enabled = true;
            }
        }

        public void DisableEventSystem()
        {
            if (eventSystem != null)
            {
                eventSystem.enabled = false;
            }
        }

        public void SetDragThresholdFactor(float factor)
        {
            if (eventSystem != null)
            {
                // Scales from the initial value rather than the current one, so calls do not
                // compound. For example, 48 × 1.5 gives 72 px on every call.
                eventSystem.pixelDragThreshold = Mathf.FloorToInt(initialDragThreshold * factor);
            }
        }

        public void ResetDragThreshold()
        {
            if (eventSystem != null)
            {
                eventSystem.pixelDragThreshold = initialDragThreshold;
            }
        }
    }
}
