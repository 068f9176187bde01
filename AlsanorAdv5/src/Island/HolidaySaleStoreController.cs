/*
 * Controls the offer view of the holiday sale. Init stores the config and product and fills the
 * texts while the view stays hidden. Display shows the view, wires buy and close, starts a
 * countdown that ticks every second, and replaces the wait that AwaitPurchaseOrClose returns. A
 * buy press runs the store purchase. When it is paid, the sale is saved as bought and the wait
 * completes with true. Otherwise the purchase-failed command runs and the wait stays open, so the
 * player can try again or close. isBuying blocks a second purchase, and blocks closing, while a
 * payment is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PurchaseFailed;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The offer screen of the holiday sale: the sale's texts, the time left, the discounted price
    /// (and the price before the discount) and the rewards. Buying pays the product with money; a
    /// paid and validated purchase ends the sale and the wait with true, a refused payment shows
    /// the purchase-failed popup and the offer stays; closing ends the wait with false.
    /// </summary>
    public class HolidaySaleStoreController : IDisposable
    {
        private readonly HolidaySaleStoreView view;
        private WaitForCompletion<bool> purchaseOrClose = new WaitForCompletion<bool>();
        /// <summary>
        /// Set by Init and read by LocaKey and OnBuy, so Init must run before Display and before
        /// any button press.
        /// </summary>
        private HolidaySaleConfig config;
        private StoreProduct storeProduct;
        private IDisposable timerSchedule;
        /// <summary>
        /// True from a buy press until the store answers.
        /// </summary>
        private bool isBuying;

        [Inject] public LocalisationService LocalisationService { private get; set; }
        [Inject] public InAppPurchasingService InAppPurchasingService { private get; set; }
        [Inject] public HolidaySalesStateService HolidaySalesStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        public HolidaySaleStoreController(HolidaySaleStoreView view)
        {
            this.view = view;
        }

        public void Init(HolidaySaleConfig config, StoreProduct storeProduct, List<RewardController> rewards)
        {
            this.config = config;
            this.storeProduct = storeProduct;
            view.TitleText.text = LocalisationService.GetText(LocaKey("title", "popup.holiday_sale.title"));
            view.DescriptionText.text = LocalisationService.GetText(LocaKey("description", "popup.holiday_sale.description"));
            view.DiscountText.text = LocalisationService.GetText("popup.holiday_sale.discount", "amount", config.Discount);
            // The price before the discount is computed by the config from the store's localized
            // price and printed with two decimals after the ISO currency code. The buy button
            // instead shows the store's own formatted price.
            view.OriginalPriceText.text = storeProduct.IsoCurrencyCode() + " " +
                config.GetOriginalPrice((double) storeProduct.LocalizedPrice()).ToString("0.00");
            view.BuyButtonText.text = storeProduct.LocalizedPriceString();
            // One line per reward: the amount, a space, and the reward's localized name.
            view.RewardsText.text = string.Join("\n", rewards.Select(reward =>
                reward.Config.Amount + " " + LocalisationService.GetRewardName(reward.Config.Type)).ToArray());
            view.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the offer and starts a new wait for its outcome.
        /// </summary>
        public IEnumerator Display()
        {
            purchaseOrClose = new WaitForCompletion<bool>();
            view.gameObject.SetActive(true);
            view.BuyButton.onClick.AddListener(OnBuy);
            view.CloseButton.onClick.AddListener(OnClose);
            // Called once directly, so the time left shows at once instead of after the first
            // scheduled second.
            UpdateTimer();
            timerSchedule = Scheduler.ScheduleSecond(GetType().Name, UpdateTimer);
            return Coroutines.Coroutines.Empty();
        }

        /// <summary>
        /// True when the offer was bought, false when it was closed.
        /// </summary>
        public IEnumerator<bool> AwaitPurchaseOrClose()
        {
            return purchaseOrClose.Await();
        }

        public IEnumerator Hide()
        {
            RemoveListeners();
            view.gameObject.SetActive(false);
            return Coroutines.Coroutines.Empty();
        }

        public void Dispose()
        {
            RemoveListeners();
        }

        private string LocaKey(string name, string fallback)
        {
            string key;
            // The key map is optional; a missing map or a missing entry gives the fallback key.
            return config.LocaKeys != null && config.LocaKeys.TryGetValue(name, out key) ? key : fallback;
        }

        private void UpdateTimer()
        {
            view.TimerText.text = LocalisationService.GetShortLocalizedTimeSpan(HolidaySalesStateService.GetTimeLeft());
        }

        private void RemoveListeners()
        {
            timerSchedule.SafeDispose();
            view.BuyButton.onClick.RemoveListener(OnBuy);
            view.CloseButton.onClick.RemoveListener(OnClose);
        }

        private void OnClose()
        {
            // A close press while a payment is pending is ignored, so the wait cannot end with
            // false for an offer that is being paid.
            if (!isBuying)
            {
                purchaseOrClose.Complete(false);
            }
        }

        private void OnBuy()
        {
            if (isBuying)
            {
                return;
            }

            // Set before the call, so presses during the payment return at the guard above.
            isBuying = true;
            InAppPurchasingService.BuyStoreProduct(storeProduct)
                .ContinueWith(paid =>
                {
                    // Reset before the branches, so after a refused payment the player can press
                    // buy again.
                    isBuying = false;
                    if (paid)
                    {
                        // The sale is saved as bought before the wait completes, so the stored
                        // state is already updated when the caller reacts to true.
                        GameStateService.Save(() => HolidaySalesStateService.PurchaseSale());
                        purchaseOrClose.Complete(true);
                        return Coroutines.Coroutines.Empty();
                    }

                    // A refused payment leaves the wait open; the offer stays shown with its
                    // listeners in place.
                    return InjectionService.Inject(new OpenPurchaseFailedPopupCommand()).Execute();
                })
                .StartAndCatch();
        }
    }
}
