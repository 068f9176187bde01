/*
 * Holds inspector-assigned sprites, colours, text fields, the buy button and a special-offer
 * element for one out-of-currency card, in separate coin and diamond variants. It has no methods
 * of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.OutOfCurrency
{
    public class OutOfCurrencyCardView : MonoBehaviour
    {
        public Sprite DiamondsButtonSprite;
        public Sprite IapButtonSprite;
        public Color CoinColor;
        public Color DiamondColor;

        public Sprite[] CoinIcons;
        public Sprite[] DiamondIcons;

        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI AmountText;
        public Image Icon;

        public Button BuyButton;
        public Image BuyButtonImage;
        public TextMeshProUGUI BuyButtonText;

        public GameObject SpecialOffer;
        public TextMeshProUGUI SpecialOfferText;
    }
}
