using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The popup of a locked region: it needs the player's stars to reach the region's required
    /// stars and costs its compasses. With the stars and the compasses the unlock button pays
    /// and opens the region; with the stars but too few compasses the instant unlock pays the
    /// compasses the player has and the missing ones in diamonds (at the configured rate,
    /// rounded up). Without the stars nothing opens it.
    /// </summary>
    public class RegionUnlockPopupController : PopupSceneController<RegionUnlockPopupController, RegionUnlockPopupRoot>
    {
        [Inject] public RegionConfigService RegionConfigService { private get; set; }
        [Inject] public SceneStateService SceneStateService { private get; set; }
        [Inject] public CurrencyStateService CurrencyStateService { private get; set; }
        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }

        private IsoItemState region;
        private RegionConfig config;

        public IEnumerator Init(IsoItemState region, RectTransform origin = null)
        {
            this.region = region;
            config = RegionConfigService.ConfigAt(region.Origin);
            AddListeners(SceneRoot.CloseButton);
            SceneRoot.BlockingBackground.onClick.AddListener(OnBackground);
            SceneRoot.UnlockButton.onClick.AddListener(OnUnlock);
            SceneRoot.InstantUnlockButton.onClick.AddListener(OnInstantUnlock);
            UpdateView();
            return Display(origin);
        }

        public bool HasRequiredStars
        {
            get { return SceneStateService.TotalStars >= config.RequiredStars; }
        }

        /// <summary>
        /// The diamonds that stand in for the compasses the player lacks.
        /// </summary>
        public CostConfig InstantUnlockCost
        {
            get
            {
                var missing = CurrencyStateService.GetMissingCurrency(config.Cost).Amount;
                var rate = ConstantsConfigService.CurrencyContantsConfig.CompassesToDiamonds;
                return new CostConfig { CurrencyType = CurrencyType.Diamonds, Amount = Mathf.CeilToInt(missing * rate) };
            }
        }

        /// <summary>
        /// Pays the compasses and opens the region; false (and nothing paid) without the stars or
        /// the compasses.
        /// </summary>
        public bool Unlock()
        {
            if (!HasRequiredStars || !CurrencyStateService.CanBuy(config.Cost))
            {
                return false;
            }

            return Open(() => CurrencyStateService.RemoveCurrency(config.Cost));
        }

        /// <summary>
        /// Pays the compasses the player has and the rest in diamonds, then opens the region.
        /// </summary>
        public bool InstantUnlock()
        {
            var diamonds = InstantUnlockCost;
            if (!HasRequiredStars || !CurrencyStateService.CanBuy(diamonds))
            {
                return false;
            }

            var compasses = config.Cost - CurrencyStateService.GetMissingCurrency(config.Cost);
            return Open(() =>
            {
                CurrencyStateService.RemoveCurrency(diamonds);
                CurrencyStateService.RemoveCurrency(compasses);
            });
        }

        protected override void RemoveListeners()
        {
            SceneRoot.BlockingBackground.onClick.RemoveListener(OnBackground);
            SceneRoot.UnlockButton.onClick.RemoveListener(OnUnlock);
            SceneRoot.InstantUnlockButton.onClick.RemoveListener(OnInstantUnlock);
            base.RemoveListeners();
        }

        private bool Open(System.Action pay)
        {
            GameStateService.Save(pay);
            OnCloseAction();
            InjectionService.Inject(new RemoveRegionCommand(region, false)).Execute();
            return true;
        }

        private void OnUnlock()
        {
            Unlock();
        }

        private void OnInstantUnlock()
        {
            InstantUnlock();
        }

        private void OnBackground(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (isCloseButtonActive)
            {
                OnCloseAction();
            }
        }

        private void UpdateView()
        {
            bool stars = HasRequiredStars;
            bool compasses = CurrencyStateService.CanBuy(config.Cost);
            int ownedCompasses = CurrencyStateService.GetUsersAmountOfType(CurrencyType.Compasses);

            SceneRoot.RequiredStarsText.text = SceneStateService.TotalStars + "/" + config.RequiredStars;
            SceneRoot.RequiredStarsText.color = stars ? SceneRoot.FulfilledTextColor : SceneRoot.DefaultTextColor;
            SceneRoot.StarCheckmark.SetActive(stars);
            SceneRoot.CompassProgressImage.fillAmount = config.Cost.Amount <= 0 ? 1f : Mathf.Clamp01((float)ownedCompasses / config.Cost.Amount);
            SceneRoot.CompassCheckmark.SetActive(compasses);

            SceneRoot.UnlockButton.gameObject.SetActive(stars && compasses);
            SceneRoot.InstantUnlockButton.gameObject.SetActive(stars && !compasses);
            SceneRoot.RequiredDiamondsText.text = InstantUnlockCost.Amount.ToString();
            SceneRoot.DisabledButton.SetActive(!stars);
        }
    }
}
