/*
 * Holds only serialized references to the holiday sale offer screen's texts and its buy and close
 * buttons. It has no behaviour of its own, so whatever uses it fills the texts and registers the
 * button listeners.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The offer screen of the holiday sale popup.
    /// </summary>
    public class HolidaySaleStoreView : MonoBehaviour
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI DescriptionText;
        public TextMeshProUGUI TimerText;
        public TextMeshProUGUI DiscountText;
        public TextMeshProUGUI OriginalPriceText;
        public TextMeshProUGUI RewardsText;
        public Button BuyButton;
        public TextMeshProUGUI BuyButtonText;
        public Button CloseButton;
    }
}
