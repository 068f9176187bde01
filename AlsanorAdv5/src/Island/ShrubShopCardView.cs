/*
 * Component holders for shrub shop cards: the buy button's parts, each card's name, daily-cap
 * text, item preview and no-space tooltip, plus a seasonal variant with a title and time-left
 * label.
 */
using Alsanor.Adv5.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class ShrubShopCardBuyButtonView : MonoBehaviour
    {
        public TextMeshProUGUI PriceText;
        public Button BuyButton;
        public Image ButtonBackground;
    }

    public class ShrubShopCardView : MonoBehaviour
    {
        public ShrubShopCardBuyButtonView ButtonCardView;

        public TextMeshProUGUI DailyCapText;
        public TextMeshProUGUI ShrubNameText;
        
        public Shared.IsoItemUIView IsoItemUiView;

        [Header("No Space Tooltip")]
        public Image NoSpaceTooltip;
        public TextMeshProUGUI NoSpaceTooltipText;
    }

    /// <summary>
    /// Seasonal shrubs are built from this subclass.
    /// </summary>
    public class SpecialShrubShopCardView : ShrubShopCardView
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI TimeLeftText;
    }
}
