using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// The adventure inventory: a pickup gets a free slot when it begins, fills it when collected
    /// and frees it when consumed. Slots are made on demand when the UI gives no views.
    /// </summary>
    public class SlotsController : ISlotViewController
    {
        private readonly List<SlotViewController> slots = new List<SlotViewController>();

        public int HintCount { get; private set; }

        public void Init(IEnumerable<SlotView> views)
        {
            slots.Clear();
            foreach (SlotView view in views)
            {
                slots.Add(new SlotViewController(view));
            }
        }

        public void Display(PickupComponent pickup)
        {
            if (Contains(pickup))
            {
                return;
            }
            SlotViewController slot = slots.FirstOrDefault(s => s.IsFree);
            if (slot == null)
            {
                slot = new SlotViewController(null);
                slots.Add(slot);
            }
            slot.Display(pickup);
        }

        public void Collect(PickupComponent pickup)
        {
            Display(pickup);
            Find(pickup).Collect();
        }

        public void Consume(PickupComponent pickup)
        {
            Reset(pickup);
        }

        public void Reset(PickupComponent pickup)
        {
            SlotViewController slot = Find(pickup);
            if (slot != null)
            {
                slot.Clear();
            }
        }

        public bool Contains(PickupComponent pickup)
        {
            return Find(pickup) != null;
        }

        public Vector3 GetSlotPosition(PickupComponent pickup)
        {
            SlotViewController slot = Find(pickup);
            return slot != null && slot.View != null ? slot.View.transform.position : Vector3.zero;
        }

        public List<PickupComponent> GetCollectedPickups()
        {
            return slots.Where(s => s.IsCollected).Select(s => s.Pickup).ToList();
        }

        public SlotViewController GetController(SlotView view)
        {
            return slots.FirstOrDefault(s => s.View == view);
        }

        /// <summary>
        /// Two collected pickups that give the same result are used up, and the result is taken
        /// into the inventory in their place.
        /// </summary>
        public bool Combine(PickupComponent first, PickupComponent second)
        {
            PickupComponent result = first.CombinableResult;
            List<PickupComponent> collected = GetCollectedPickups();
            if (result == null || first == second || second.CombinableResult != result || !collected.Contains(first) || !collected.Contains(second))
            {
                return false;
            }
            Consume(first);
            Consume(second);
            Collect(result);
            result.Complete();
            return true;
        }

        /// <summary>
        /// A tap on a slot still waiting for its pickup asks for a hint.
        /// </summary>
        public void ActivateHint()
        {
            HintCount++;
        }

        private SlotViewController Find(PickupComponent pickup)
        {
            return slots.FirstOrDefault(s => s.Pickup == pickup);
        }
    }
}
