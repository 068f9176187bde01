/*
 * Holds the Inspector references for one life-cycle offer card: animator and animation event
 * dispatcher, title, the added-value and off-price badges with their texts, a currency image or
 * iso-item view for the reward, the buy button with three alternative sprites, and the purchased
 * stamp. LifeCycleOfferCardViewController fills and animates these.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.LifeCycleSales
{
    public class LifeCycleOfferCardView : MonoBehaviour
    {
        public Animator Animator;
        public Core.AnimationEventDispatcher AnimationEventDispatcher;
        public TextMeshProUGUI TitleText;
        public GameObject AddedValueBadge;
        public GameObject OffPriceBadge;
        public TextMeshProUGUI AddedValueText;
        public TextMeshProUGUI OffPriceText;
        public Image CurrencyImage;
        public IsoItemUIView IsoItemUiView;
        public TextMeshProUGUI CurrencyText;
        public Image BuyButtonImage;
        public Button BuyButton;
        public TextMeshProUGUI BuyButtonText;
        public Sprite DiamondsButtonSprite;
        public Sprite CoinsButtonSprite;
        public Sprite IapButtonSprite;
        public TextMeshProUGUI PurchasedStampText;
    }
}
