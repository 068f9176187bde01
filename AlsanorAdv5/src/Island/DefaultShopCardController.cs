using System;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Card of an item the player can buy. An item whose stars or chapter are not reached yet
    /// shows as locked, with the stars still missing and no price; an unlocked item shows its
    /// price on the button of its currency, and a tap on that button buys it through the shop.
    /// Copies waiting in storage are counted on the star box button.
    /// </summary>
    public class DefaultShopCardController : ShopCardController
    {
        [Inject] public LocalisationService LocalisationService { protected get; set; }
        [Inject] public SceneStateService SceneStateService { protected get; set; }
        [Inject] public CurrencyStateService CurrencyStateService { protected get; set; }
        [Inject] public ShopPopupController ShopPopupController { protected get; set; }

        private DefaultShopCard view
        {
            get { return View as DefaultShopCard; }
        }

        /// <summary>
        /// Whether the item is still locked for the player.
        /// </summary>
        public bool IsLocked { get; private set; }

        public override void Init(ShopCard cardView)
        {
            base.Init(cardView);
            view.CoinsButton.onClick.AddListener(OnBuyButton);
            view.DiamondsButton.onClick.AddListener(OnBuyButton);
        }

        public override void Update(IsoItemConfig data, int index)
        {
            config = data;
            IsLocked = !SceneStateService.IsIsoItemUnlocked(config);
            InitTexts();
            InitButtons();
            InitImage();
        }

        private void InitTexts()
        {
            view.ItemName.text = LocalisationService.GetIsoItemName(config.Id);
            view.FlowerText.text = LocalisationService.GetText("popup.shop.flowers", "icon_flowers",
                TextMeshProConstants.Flowers.ToFormattedString(), "amount", config.GetFlowersAddedOnConstruction());
            view.SizeText.text = config.Size + "x" + config.Size;

            var duration = config.LevelConfigs.Count > 0 ? config.LevelConfigs[0].Upgrade.Duration : 0;
            view.TimerText.gameObject.SetActive(duration > 0);
            view.TimerText.text = LocalisationService.GetShortLocalizedTimeSpan(TimeSpan.FromSeconds(duration));

            view.LockedText.gameObject.SetActive(IsLocked);
            view.StarsText.gameObject.SetActive(IsLocked);
            if (IsLocked)
            {
                view.LockedText.text = LocalisationService.GetText("popup.shop.locked_button");
                // The stars still missing, never below zero.
                view.StarsText.text = LocalisationService.GetText("popup.shop.stars_needed", "icon_stars",
                    TextMeshProConstants.Stars.ToFormattedString(), "amount", Math.Max(0, config.Unlock.Stars - SceneStateService.TotalStars));
            }
        }

        /// <summary>
        /// Only the button of the item's currency shows, and none while the item is locked; a
        /// price the player cannot pay leaves the button showing but not interactable.
        /// </summary>
        private void InitButtons()
        {
            var payable = !IsLocked && CurrencyStateService.CanBuy(config.Cost);
            InitPriceButton(view.CoinsButton, view.CoinsText, CurrencyType.Coins, payable);
            InitPriceButton(view.DiamondsButton, view.DiamondsText, CurrencyType.Diamonds, payable);

            var stored = StorageStateService.GetStoredIsoItemAmount(config.Id);
            view.StarBoxButton.gameObject.SetActive(!IsLocked && stored > 0);
            view.StarBoxText.text = stored.ToString();
        }

        private void InitPriceButton(Button button, TMPro.TextMeshProUGUI text, CurrencyType currency, bool payable)
        {
            var shown = !IsLocked && config.Cost.CurrencyType == currency;
            button.gameObject.SetActive(shown);
            button.interactable = shown && payable;
            text.text = config.Cost.Amount.ToString();
        }

        private void OnBuyButton()
        {
            if (!IsLocked)
            {
                ShopPopupController.Buy(config);
            }
        }

        public override void Dispose()
        {
            if (View != null)
            {
                view.CoinsButton.onClick.RemoveListener(OnBuyButton);
                view.DiamondsButton.onClick.RemoveListener(OnBuyButton);
            }

            base.Dispose();
        }
    }
}
