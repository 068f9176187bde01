using System.Collections;
using UnityEngine;

namespace Alsanor.Adv5.Tutorial
{
    /// <summary>
    /// The older spotlight's show, which could leave its dimmed overlay off (the spot alone,
    /// outlined by the mask's edge) until a later show turned it on.
    /// </summary>
    public static class SpotlightControllerExtensions
    {
        public static IEnumerator ShowAsync(this SpotlightController spotlight, Vector2 pos, Vector2 size, bool showOutline, bool override_OverlayEnabled)
        {
            spotlight.SceneRoot.HighlightMask.enabled = override_OverlayEnabled;
            return spotlight.ShowAsync(pos, size);
        }
    }
}
