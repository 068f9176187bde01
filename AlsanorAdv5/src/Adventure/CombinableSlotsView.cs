using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// The inventory slots of pickups that combine into another, beside the single slots.
    /// </summary>
    public class CombinableSlotsView : MonoBehaviour
    {
        public List<SlotView> Slots;
    }
}
