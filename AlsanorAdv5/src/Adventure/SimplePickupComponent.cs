/*
 * Pickup whose collider stays off from construction until Begin. Begin enables it, refreshes the
 * scene feedback for its item, shows it in the slots and then runs the base begin.
 */
using UnityEngine;

namespace Alsanor.Adv5.Adventure 
{
    public class SimplePickupComponent : PickupComponent
    {
        public SimplePickupComponent(AdventureSceneItem item, string noteText, bool hasHint, bool isTrackingCheckpoint, Sprite inventoryImage)
            : base(item, noteText, hasHint, isTrackingCheckpoint, inventoryImage)
        {
            item.Collider.enabled = false;
        }

        [Inject]
        public SlotsController SlotsController { get; set; }

        [Inject]
        public AdventureSceneController AdventureSceneController { private get; set; }

        public override void Begin()
        {
            Item.Collider.enabled = true;
            AdventureSceneController.UpdateFeedback(Item);

            SlotsController.Display(this);

            base.Begin();
        }
    }
}
