/*
 * Layout values for the cafe drinks tutorial: size multipliers for the drink selector and
 * spotlights, a focus duration, and offsets that place the spotlight and speech bubbles relative
 * to a drink, the sidebar and the hearts HUD.
 */
using UnityEngine;

namespace Alsanor.Adv5.Tutorial
{
    public static class CafeDrinksTutorialConstants
    {
        public const float DrinkSelectorSizeMultiplier = 4f;
        public const float DrinkSpotlightSizeMultiplier = 2f;
        public const float HudSpotlightSizeMultiplier = 1.25f;

        public const float FocusTutorialDrinkDuration = 0.5f;

        public static readonly Vector3 DrinkSpotlightOffset = new Vector3(0.0f, 100f, 0f);

        public static readonly Vector3 SpeechBubbleDrinkOffset = new Vector3(0.0f, 550.0f, 0f);
        public static readonly Vector3 SpeechBubbleSidebarButtonOffset = new Vector3(-20.0f, 100.0f, 0f);
        public static readonly Vector3 SpeechBubbleSidebarPanelOffset = new Vector3(-620.0f, 250.0f, 0f);
        public static readonly Vector3 SpeechBubbleHeartsHudOffset = new Vector3(0, -100, 0);
        /// <summary>
        /// Returns a point 40% of the rect's height below its world position: a height of 200 gives
        /// position minus (0, 80, 0). The height is in local rect units and is subtracted without
        /// scaling.
        /// </summary>
        public static Vector3 GetOptimisedHudPos(RectTransform rectTransform)
        {
            return rectTransform.position - new Vector3(0f, 0.4f * rectTransform.rect.height, 0f);
        }
    }
}
