/*
 * Responds to a tap on an inventory slot view that is not yet collected by activating the slot
 * hint. Items without a SlotView, and collected slots, are left to other handlers.
 */
using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    public class HandleInventory : IHandlePointerClick
    {
        [Inject]
        public SlotsController SlotsController { get; set; }

        public bool DoesRespond(Transform item, int itemsCount)
        {
            var slotView = item.GetComponent<SlotView>();

            if(slotView != null)
            {
                SlotViewController slotController = SlotsController.GetController(slotView);
                return !slotController.IsCollected;
            }
            return false;
        }

        public void Respond(Transform item)
        {
            SlotsController.ActivateHint();
        }
    }
}
