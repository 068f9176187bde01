/*
 * One card row; its Items are enabled from the end of the array.
 */
using UnityEngine;

namespace Alsanor.Adv5.ShrubLoyalty
{
    public class LoyaltyCardRowView : MonoBehaviour
    {
        public LoyaltyCardItemView[] Items;
    }
}
