/*
 * Holds the spotlight scene's serialized canvas rect and highlight mask, plus inspector-tweakable
 * default full alpha and durations for resizing, moving and fading.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Cutscene;

namespace Alsanor.Adv5.Tutorial
{
    /// <summary>
    /// Durations are in seconds.
    /// </summary>
    public class SpotlightRoot : SceneRoot<SpotlightRoot, SpotlightController>
    {
        [Header("Components:")]
        public RectTransform CanvasRect;
        public HighlightMask HighlightMask;

        [Header("Tweaking Values:")]
        public float DefaultFullAlpha = 1f;
        public float SizeDuration = 0.3f;
        public float MoveDuration = 0.5f;
        public float FadeDuration = 0.3f;
    }
}
