/*
 * Holds the inspector references for the chase prize HUD: its progress fill image, prize
 * transform, reward text and description text fields.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Hud;

namespace Alsanor.Adv5.Island
{
    public class ChasePrizeView : ResourceHudView
    {
        public Image ProgressImage;
        public RectTransform PrizeTransform;
        public TextMeshProUGUI RewardTitle;
        public TextMeshProUGUI RewardAmountText;
        public TextMeshProUGUI ProgressBarDescription;
    }
}
