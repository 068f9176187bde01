/*
 * Inspector-wired references for one drink history row: thumbnail, striped background, recipients
 * block, and the name, time and heart texts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Cafe
{
   public class DrinkHistoryItemRoot : MonoBehaviour
    {
        public Image DrinkThumbnailImage;
        public Image BackgroundImage;
        public DrinkRecipientsView DrinkRecipientsView;
        
        public TextMeshProUGUI DrinkNameTxt;
        public TextMeshProUGUI DrinkDateTxt;
        public TextMeshProUGUI HeartCountTxt;

    }
}
