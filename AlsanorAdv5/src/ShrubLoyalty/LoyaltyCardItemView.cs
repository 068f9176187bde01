/*
 * Marks one stamp slot: its number label and the animator that plays the stamp.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

namespace Alsanor.Adv5.ShrubLoyalty
{
    public class LoyaltyCardItemView : MonoBehaviour
    {
        public TextMeshProUGUI ItemNumberText;
        public Animator StampAnimator;
    }
}
