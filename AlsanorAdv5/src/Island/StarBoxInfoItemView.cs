/*
 * Holds inspector-assigned references for one row of the star box info list: its item type,
 * background image, reward labels and material labels. It has no logic of its own.
 */
using Alsanor.Adv5.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class StarBoxInfoItemView : MonoBehaviour
    {
        public StarBoxItemInfoType ItemType;
        public Image BackgroundImage;

        [Header("Reward Labels")]
        public TextMeshProUGUI RewardNameLabel;

        public TextMeshProUGUI RewardOddsLabel;
        public TextMeshProUGUI AmountLabel;

        [Header("Material Labels")]
        public TextMeshProUGUI[] MaterialLabels;
    }
}
