/*
 * The reward slot, adding the reward amount label and the point reward doobers fly from.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.ShrubLoyalty
{
    public class LoyaltyCardRewardItemView : LoyaltyCardItemView
    {
        public TextMeshProUGUI RewardAmountText;
        public RectTransform RewardDooberOrigin;
    }
}
