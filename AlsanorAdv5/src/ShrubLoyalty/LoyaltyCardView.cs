/*
 * Card view references. Config supplies the layout, and Rows are walked last to first by
 * LoyaltyCardController.
 */
using UnityEngine;
using TMPro;

namespace Alsanor.Adv5.ShrubLoyalty
{
    [ExecuteInEditMode]
    public class LoyaltyCardView : MonoBehaviour
    {
        public LoyaltyCardConfig Config;
        public int ItemCount;
        public LoyaltyCardRowView[] Rows;
        public LoyaltyCardRewardItemView RewardItemView;
        public TextMeshProUGUI CardTitle;
    }
}
