using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// Drives one inventory slot: the pickup it is reserved for, shown as a silhouette until the
    /// pickup is collected, and emptied again when the pickup is used up.
    /// </summary>
    public class SlotViewController
    {
        public SlotViewController(SlotView view)
        {
            View = view;
        }

        public SlotView View { get; private set; }

        public PickupComponent Pickup { get; private set; }

        public bool IsCollected { get; private set; }

        public bool IsFree
        {
            get { return Pickup == null; }
        }

        public void Display(PickupComponent pickup)
        {
            Pickup = pickup;
            IsCollected = false;
            SetImage(pickup.InventoryImage, 0.5f);
        }

        public void Collect()
        {
            IsCollected = true;
            SetImage(Pickup.InventoryImage, 1f);
        }

        /// <summary>
        /// Used up (consumed) or reset: the slot is free for the next pickup.
        /// </summary>
        public void Clear()
        {
            Pickup = null;
            IsCollected = false;
            SetImage(null, 0f);
        }

        private void SetImage(Sprite sprite, float alpha)
        {
            if (View == null || View.Image == null)
            {
                return;
            }
            View.Image.sprite = sprite;
            View.Image.color = new Color(1f, 1f, 1f, alpha);
        }
    }
}
