using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The "don't leave" screen of the holiday sale popup, shown when the offer is closed unbought.
    /// </summary>
    public class HolidaySaleNagView : MonoBehaviour
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI BodyText;
        public Image RewardIcon;
        public Button ShowOfferButton;
        public TextMeshProUGUI ShowOfferButtonText;
        public Button CloseButton;
        public TextMeshProUGUI CloseButtonText;
    }
}
