using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// An item the player takes into the inventory, shown there with its inventory image. A pickup
    /// that combines with others names the pickup that the combination gives.
    /// </summary>
    public class PickupComponent : InteractableComponent
    {
        public PickupComponent(AdventureSceneItem item, string noteText, bool hasHint, bool isTrackingCheckpoint, Sprite inventoryImage)
            : base(item, noteText, hasHint, isTrackingCheckpoint)
        {
            InventoryImage = inventoryImage;
        }

        public Sprite InventoryImage { get; private set; }

        public PickupComponent CombinableResult { get; private set; }

        public void SetCombinableResult(PickupComponent result)
        {
            CombinableResult = result;
        }
    }
}
