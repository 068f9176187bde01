using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Shared
{
    public static class SceneItemExtensions
    {
        /// <summary>
        /// An item still in play: shown in the scene and taking taps (an item left out of the
        /// round or already found has its collider off or is hidden).
        /// </summary>
        public static bool IsActiveItem(this SceneItem item)
        {
            return item != null && item.IsVisible && (item.Collider == null || item.Collider.enabled);
        }
    }
}
