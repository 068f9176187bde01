using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.OutOfEnergy
{
    /// <summary>
    /// One energy offer of the out-of-energy popup, made from the regular (refill) or the
    /// extended (energy extension) card prefab.
    /// </summary>
    public class OutOfEnergyCardView : MonoBehaviour
    {
        public Image Icon;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI AmountText;
        public Button BuyButton;
        public TextMeshProUGUI BuyButtonText;
    }
}
