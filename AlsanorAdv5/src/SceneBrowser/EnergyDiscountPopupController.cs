using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SceneBrowser
{
    /// <summary>
    /// Offers the energy discount: a finished video ad makes scenes cost less energy for the
    /// configured minutes. InitAndAwait ends when the popup closes, with whether an ad was watched.
    /// Its opening is tracked (edisc).
    /// </summary>
    public class EnergyDiscountPopupController : PopupSceneController<EnergyDiscountPopupController, EnergyDiscountPopupRoot>
    {
        [Inject] public IVideoAdsService VideoAdsService { private get; set; }
        [Inject] public EnergyStateService EnergyStateService { private get; set; }
        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }

        private bool closed;
        private bool watchedAd;

        /// <summary>
        /// Shows the popup until it closes. forced tells that the game opened it (tracked as
        /// popup_force), not the player's tap on the discount button or a task's show-me (open).
        /// </summary>
        public IEnumerator<bool> InitAndAwait(bool forced = true)
        {
            closed = false;
            watchedAd = false;
            SceneRoot.DurationText.text = LocalisationService.GetText("popup.energy_discount.duration",
                "amount", ConstantsConfigService.EnergyConstantsConfig.SceneEnergyDiscountDuration);
            AddListeners(SceneRoot.CloseButton);
            SceneRoot.WatchButton.onClick.AddListener(OnWatchButton);
            Track(forced ? TrackingValues.EnergyDiscount.ForceOpen : TrackingValues.EnergyDiscount.Open);
            return Display()
                .ContinueWith(AwaitClosed())
                .ContinueWith(() => watchedAd);
        }

        public void Show()
        {
            Display().StartAndCatch();
        }

        protected override void RemoveListeners()
        {
            SceneRoot.WatchButton.onClick.RemoveListener(OnWatchButton);
            base.RemoveListeners();
        }

        protected override IEnumerator HideAndAwait()
        {
            return base.HideAndAwait().ContinueWith(() => { closed = true; });
        }

        private void Track(string userAction)
        {
            TrackingService.Track(TrackingId.EnergyDiscount, new Dictionary<string, object>
            {
                {TrackingKeys.EnergyDiscount.UserAction, userAction},
                {TrackingKeys.EnergyDiscount.EI1, EnergyStateService.EnergyState.DiscountAmount},
                {TrackingKeys.EnergyDiscount.EI2, ConstantsConfigService.EnergyConstantsConfig.MaxEnergyDiscountsPerDay}
            });
        }

        private IEnumerator AwaitClosed()
        {
            while (!closed)
            {
                yield return null;
            }
        }

        private void OnWatchButton()
        {
            SceneRoot.WatchButton.interactable = false;
            VideoAdsService.Show(VideoAdsConstants.EnergyDiscountAdUnitId).ContinueWith(result =>
            {
                SceneRoot.WatchButton.interactable = true;
                if (result != VideoAdResult.Success)
                {
                    return;
                }

                watchedAd = true;
                GameStateService.Save(() => EnergyStateService.SetScenesDiscounted());
                Hide();
            }).StartAndCatch();
        }
    }
}
