/*
 * Data pair of a scene item and its inventory image, with an extension that checks that the item
 * and its root are set.
 */
namespace Alsanor.Adv5.Adventure
{
    using JetBrains.Annotations;
    using UnityEngine;

    [UsedImplicitly]
    public class SimpleCombinePickup
    {
        [UsedImplicitly]
        public AdventureSceneItem SceneItem;

        [UsedImplicitly]
        public Sprite InventoryImage;
    }

    public static class SimpleCombinePickupExtension
    {
        /// <summary>
        /// As an extension method it also works on a null receiver, which returns false. It is true
        /// only when the item and its Root are both set.
        /// </summary>
        public static bool IsValid(this SimpleCombinePickup simpleCombinePickup)
        {
            return simpleCombinePickup != null
                   && simpleCombinePickup.SceneItem != null
                   && simpleCombinePickup.SceneItem.Root != null;
        }
    }
}
