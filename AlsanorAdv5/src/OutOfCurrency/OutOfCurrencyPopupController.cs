/*
 * Runs the popup for a missing cost in coins or diamonds. Init switches the HUD to the matching
 * out-of-currency group, sets the texts and shows a spinner. After the popup is displayed, Init
 * waits for the in-app purchasing service, fills up to one card per product and only then adds
 * listeners. A purchase paid with money sets isBuying, which blocks closing and further buys until
 * the command ends. Comparing the currency amount before and after that purchase decides between
 * hiding the popup and opening the purchase-failed popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.PurchaseFailed;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.OutOfCurrency
{
    /// <summary>
    /// The popup shown when the player is short of coins or diamonds. Its cards offer the store
    /// packs of that currency: coin packs are bought with diamonds (BuyMissingCoinsWithDiamondsCommand),
    /// diamond packs with money (BuyMissingCurrencyCommand). A paid pack closes the popup; a refused
    /// payment shows the purchase-failed popup on top of it. Closing it without buying runs the
    /// caller's cancel action.
    /// </summary>
    public class OutOfCurrencyPopupController : PopupSceneController<OutOfCurrencyPopupController, OutOfCurrencyPopupRoot>
    {
        [Inject]
        public InAppPurchasingService InAppPurchasingService { private get; set; }

        [Inject]
        public CurrencyStateService CurrencyStateService { private get; set; }

        [Inject]
        public HudController HudController { private get; set; }

        private CostConfig missingCurrency;
        private OutOfCurrencyFunnelSource source;
        /// <summary>
        /// HUD group restored on Close; Undefined means HudController goes back to its previous
        /// group instead.
        /// </summary>
        private HudGroupType previousHud;
        /// <summary>
        /// Called only when the player closes the popup while no purchase is running; it may be
        /// null.
        /// </summary>
        private Action onCancelAction;
        private List<StoreProduct> products = new List<StoreProduct>();
        /// <summary>
        /// True only while a money purchase runs; it makes OnCloseAction and OnBuy return early.
        /// </summary>
        private bool isBuying;

        public IEnumerator Init(CostConfig missingCurrency, RectTransform origin, OutOfCurrencyFunnelSource source,
            HudGroupType previousHud, Action onCancelAction)
        {
            this.missingCurrency = missingCurrency;
            this.source = source;
            this.previousHud = previousHud;
            this.onCancelAction = onCancelAction;

            HudController.Display(IsCoins ? HudGroupType.OutOfCoins : HudGroupType.OutOfDiamonds);
            InitTexts();
            SetSpinnerVisible(true);

            // The cards are filled once the store has answered, so the prices are known.
            return base.Init()
                .ContinueWith(() => Display(origin))
                .ContinueWith(() => InAppPurchasingService.AwaitServiceInitialized())
                .ContinueWith(InitCards)
                .ContinueWith(AddListeners);
        }

        /// <summary>
        /// Hides the popup and gives the HUD back to the screen below; ends when it is hidden.
        /// </summary>
        public IEnumerator Close()
        {
            if (previousHud != HudGroupType.Undefined)
            {
                HudController.Display(previousHud);
            }
            else
            {
                HudController.DisplayPrevious();
            }

            return HideAndAwait();
        }

        protected override void AddListeners()
        {
            AddListeners(SceneRoot.CloseButton);
            // Tapping the dim background closes the popup like the close button does;
            // RemoveListeners clears this lambda with RemoveAllListeners.
            SceneRoot.BlockingBackground.onClick.AddListener(eventData => OnCloseAction());
            base.AddListeners();
        }

        protected override void RemoveListeners()
        {
            // The lambdas cannot be removed one by one, so every listener on the background and on
            // each card's buy button is cleared.
            SceneRoot.BlockingBackground.onClick.RemoveAllListeners();
            foreach (var card in SceneRoot.Cards)
            {
                card.BuyButton.onClick.RemoveAllListeners();
            }

            base.RemoveListeners();
        }

        protected override void OnCloseAction()
        {
            if (isBuying)
            {
                return;
            }

            // Close runs as a coroutine, and the cancel action is called at once, before the popup
            // has finished hiding.
            Close().StartAndCatch();
            if (onCancelAction != null)
            {
                onCancelAction();
            }
        }

        private bool IsCoins
        {
            get { return missingCurrency.CurrencyType == CurrencyType.Coins; }
        }

        private void InitTexts()
        {
            // Both text keys are built from the currency's name, so coins and diamonds read
            // separate texts.
            var currency = missingCurrency.CurrencyType.AsString();
            SceneRoot.TitleText.text = LocalisationService.GetText("popup.currency.out_of_" + currency + ".title");
            SceneRoot.SubtitleText.text = LocalisationService.GetText("popup.currency.out_of_" + currency + ".subtitle",
                "icon", missingCurrency.CurrencyType.ToTextMeshProIcon().ToFormattedString(), "amount", missingCurrency.Amount);
            SceneRoot.SpinnerText.text = LocalisationService.GetText("popup.store.loading");
            SceneRoot.StoreUnavailableText.text = LocalisationService.GetText("popup.store.unavailable");
        }

        /// <summary>
        /// One card a pack of the missing currency, cheapest first; cards without a pack are
        /// hidden, and the last shown card is marked best value. Without a store no card shows.
        /// </summary>
        private void InitCards()
        {
            SetSpinnerVisible(false);
            var category = IsCoins ? StoreCategory.Coins : StoreCategory.Diamonds;
            // Keeps only products whose single reward is the missing currency, ordered by that
            // amount from lowest to highest and cut at the number of cards. If the service is not
            // initialised, the list is empty and the unavailable text shows.
            products = InAppPurchasingService.IsInitialised()
                ? InAppPurchasingService.GetActiveProducts(category)
                    .Where(product => product.SingleRewardOrDefault(missingCurrency.CurrencyType) != null)
                    .OrderBy(product => product.SingleReward().Amount)
                    .Take(SceneRoot.Cards.Length)
                    .ToList()
                : new List<StoreProduct>();
            SceneRoot.StoreUnavailableText.gameObject.SetActive(products.Count == 0);

            for (var index = 0; index < SceneRoot.Cards.Length; index++)
            {
                var card = SceneRoot.Cards[index];
                // Cards beyond the product count stay hidden. For example, 5 cards and 3 products
                // show cards 0 to 2 and mark card 2 as the best value.
                card.gameObject.SetActive(index < products.Count);
                if (index < products.Count)
                {
                    InitCard(card, products[index], index, index == products.Count - 1);
                }
            }
        }

        private void InitCard(OutOfCurrencyCardView card, StoreProduct product, int index, bool isBestValue)
        {
            var icons = IsCoins ? card.CoinIcons : card.DiamondIcons;
            card.TitleText.text = LocalisationService.GetText(product.GetTitleTextKey());
            card.AmountText.text = product.SingleReward().Amount.ToString();
            card.AmountText.color = IsCoins ? card.CoinColor : card.DiamondColor;
            if (icons != null && icons.Length > 0)
            {
                // The icon index is capped at the last icon, so with 3 icons the fourth and fifth
                // cards reuse the third.
                card.Icon.sprite = icons[Mathf.Min(index, icons.Length - 1)];
            }

            var costsDiamonds = product.DoesCostDiamonds();
            card.BuyButtonImage.sprite = costsDiamonds ? card.DiamondsButtonSprite : card.IapButtonSprite;
            // Packs priced in diamonds show the diamond glyph and the diamond cost; the others
            // show the store's localised price.
            card.BuyButtonText.text = costsDiamonds
                ? TextMeshProConstants.Diamonds.ToFormattedString() + " " + product.Config.Cost.Amount
                : product.LocalizedPriceString();
            card.SpecialOffer.SetActive(isBestValue);
            card.SpecialOfferText.text = LocalisationService.GetText("popup.currency.best_value");

            // Clearing first means a card never holds more than one buy listener if it is filled
            // again.
            card.BuyButton.onClick.RemoveAllListeners();
            card.BuyButton.onClick.AddListener(() => OnBuy(product));
        }

        private void OnBuy(StoreProduct product)
        {
            if (isBuying)
            {
                return;
            }

            // The purchase is tracked before either path runs, whatever its outcome.
            TrackBuy(product);
            // The popup's sorting order is passed to the purchase commands, falling back to 0 when
            // there is no canvas.
            var sortingOrder = SceneRoot.Canvas != null ? SceneRoot.Canvas.sortingOrder : 0;
            if (product.DoesCostDiamonds())
            {
                // The command closes this popup itself, or replaces it by the out-of-diamonds one.
                InjectionService.Inject(new BuyMissingCoinsWithDiamondsCommand(missingCurrency, product, sortingOrder, previousHud))
                    .Execute().StartAndCatch();
                return;
            }

            isBuying = true;
            // Success is judged by the currency amount alone: a purchase that raises it from 50 to
            // 550 hides the popup, while an unchanged amount opens the purchase-failed popup.
            var amountBefore = CurrencyStateService.GetUsersAmountOfType(missingCurrency.CurrencyType);
            InjectionService.Inject(new BuyMissingCurrencyCommand(missingCurrency, product, sortingOrder)).Execute()
                .ContinueWith(() =>
                {
                    // Cleared before the next step, so closing works again while the
                    // purchase-failed popup is open.
                    isBuying = false;
                    var paid = CurrencyStateService.GetUsersAmountOfType(missingCurrency.CurrencyType) > amountBefore;
                    return paid ? HideAndAwait() : InjectionService.Inject(new OpenPurchaseFailedPopupCommand()).Execute();
                })
                .StartAndCatch();
        }

        private void SetSpinnerVisible(bool visible)
        {
            SceneRoot.Spinner.SetActive(visible);
            foreach (var card in SceneRoot.Cards)
            {
                // Showing the spinner hides every card, while hiding it leaves each card as it
                // was, so InitCards decides which cards appear.
                card.gameObject.SetActive(!visible && card.gameObject.activeSelf);
            }
        }

        private void TrackBuy(StoreProduct product)
        {
            // Identifies the funnel, the step, the source of the shortage and the product's Id for
            // the pay funnel event.
            var properties = new Dictionary<string, object>
            {
                {"flow", "out_of_" + missingCurrency.CurrencyType.AsString()},
                {"step", "buy_product"},
                {"source", source.ToPayFunnelSource()},
                {"item", product.Config.Id},
            };
            TrackingService.Track("pay_funnel", properties);
        }
    }
}
