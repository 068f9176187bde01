/*
 * Editor-assigned references that the content controller writes to: the reward image or iso
 * preview, box sprites for unclaimed normal and special days, the card texts, and the two glow
 * objects.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.DailyLoginBonus
{
    public class DailyLoginBonusCardContentView : MonoBehaviour
    {
        public Image RewardImage;
        public IsoItemUIView IsoItemUiView;
        public Sprite UnClaimedRewardNormal;
        public Sprite UnClaimedRewardSpecial;
        public TextMeshProUGUI ClaimButtonText;
        public TextMeshProUGUI DayTitleText;
        public TextMeshProUGUI DayNumberText;
        public TextMeshProUGUI RewardText;
        public TextMeshProUGUI ClaimedStampText;
        public GameObject BackgroundGlow;
        public GameObject ForegroundGlow;
    }
}
