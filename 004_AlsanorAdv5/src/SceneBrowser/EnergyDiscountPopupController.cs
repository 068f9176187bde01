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
        /// With display false the popup waits hidden until Show.
        /// </summary>
        public IEnumerator<bool> InitAndAwait(bool display = true)
        {
            closed = false;
            watchedAd = false;
            SceneRoot.DurationText.text = LocalisationService.GetText("popup.energy_discount.duration",
                "amount", ConstantsConfigService.EnergyConstantsConfig.SceneEnergyDiscountDuration);
            AddListeners(SceneRoot.CloseButton);
            SceneRoot.WatchButton.onClick.AddListener(OnWatchButton);
            return (display ? Display() : Coroutines.Coroutines.Empty())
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
