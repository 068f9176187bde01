/*
 * Controls the "don't leave" view of the holiday sale. Init fills the texts and the highlighted
 * reward's icon and leaves the view hidden. Display shows the view, wires its two buttons and
 * starts a new wait, and AwaitClose yields the player's choice. Display must come before
 * AwaitClose, because Display replaces the wait. Hide and Dispose both remove the button
 * listeners, and Hide also deactivates the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The "don't leave" screen of the holiday sale, shown after the offer was closed unbought:
    /// it shows the highlighted reward; the player goes back to the offer (true) or leaves (false).
    /// </summary>
    public class HolidaySaleNagController : IDisposable
    {
        private readonly HolidaySaleNagView view;
        /// <summary>
        /// Replaced on every Display, so showing the view again does not complete at once with an
        /// earlier answer.
        /// </summary>
        private WaitForCompletion<bool> close = new WaitForCompletion<bool>();

        [Inject] public LocalisationService LocalisationService { private get; set; }

        public HolidaySaleNagController(HolidaySaleNagView view)
        {
            this.view = view;
        }

        public void Init(HolidaySaleConfig config, StoreProduct storeProduct, RewardController highlightedReward)
        {
            string titleKey;
            // The config can name another title key under "nag_title". Without the map or that
            // entry, the default key is used, and whichever key results is then localized.
            view.TitleText.text = LocalisationService.GetText(config.LocaKeys != null && config.LocaKeys.TryGetValue("nag_title", out titleKey)
                ? titleKey
                : "popup.holiday_sale.nag.title");
            view.BodyText.text = LocalisationService.GetText("popup.holiday_sale.nag.body", "discount", config.Discount);
            view.ShowOfferButtonText.text = LocalisationService.GetText("popup.holiday_sale.nag.show_offer");
            view.CloseButtonText.text = LocalisationService.GetText("popup.holiday_sale.nag.leave");
            if (highlightedReward != null)
            {
                // The sprite loads asynchronously, so the icon may change after the view is
                // already visible. Without a highlighted reward the icon is left as it is.
                highlightedReward.GetGenericSprite()
                    .ContinueWith((Sprite sprite) => { view.RewardIcon.sprite = sprite; })
                    .StartAndCatch();
            }

            // The view stays hidden until Display.
            view.gameObject.SetActive(false);
        }

        public IEnumerator Display()
        {
            close = new WaitForCompletion<bool>();
            view.gameObject.SetActive(true);
            view.ShowOfferButton.onClick.AddListener(OnShowOffer);
            view.CloseButton.onClick.AddListener(OnLeave);
            // The buttons are live at once; the empty coroutine lets callers chain this step.
            return Coroutines.Coroutines.Empty();
        }

        /// <summary>
        /// True when the player wants to see the offer again.
        /// </summary>
        public IEnumerator<bool> AwaitClose()
        {
            return close.Await();
        }

        public IEnumerator Hide()
        {
            // Listeners are dropped through Dispose, so presses while the view is hidden complete
            // nothing.
            Dispose();
            view.gameObject.SetActive(false);
            return Coroutines.Coroutines.Empty();
        }

        public void Dispose()
        {
            view.ShowOfferButton.onClick.RemoveListener(OnShowOffer);
            view.CloseButton.onClick.RemoveListener(OnLeave);
        }

        private void OnShowOffer()
        {
            close.Complete(true);
        }

        private void OnLeave()
        {
            close.Complete(false);
        }
    }
}
