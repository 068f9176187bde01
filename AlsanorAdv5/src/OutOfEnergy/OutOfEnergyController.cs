/*
 * Drives the out-of-energy popup from opening to purchase. Init records the funnel source,
 * switches the HUD to its out-of-energy group and sets the texts. It then chains, in order, the
 * base popup setup, the card building, the display from the origin rect and the listener wiring.
 * Each card's buy button sends its offer to OnBuy, which either hands the shortfall to the
 * out-of-currency popup or pays, tracks the purchase, hides the popup, restores the HUD and plays
 * the reward. The cards list is shared by InitCards, CreateCard and Dispose.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.EnergyFullScreenReward;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.OutOfCurrency;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.OutOfEnergy
{
    /// <summary>
    /// The popup shown when the player has too little energy for a scene. A card per energy
    /// refill offer (the reward tiers of Facebook and of a new volume are given elsewhere); an offer is paid in diamonds,
    /// refills the energy bar Refill times over and plays the full-screen energy reward. Too few
    /// diamonds opens the out-of-currency popup for the rest.
    /// </summary>
    public class OutOfEnergyController : PopupSceneController<OutOfEnergyController, OutOfEnergyRoot>
    {
        [Inject]
        public EnergyOfferConfigService EnergyOfferConfigService { private get; set; }

        [Inject]
        public ConstantsConfigService ConstantsConfigService { private get; set; }

        [Inject]
        public EnergyStateService EnergyStateService { private get; set; }

        [Inject]
        public CurrencyStateService CurrencyStateService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public HudController HudController { private get; set; }

        /// <summary>
        /// Cards on screen now. A rebuild uses this list to destroy the old cards, and Dispose uses
        /// it to detach their buy listeners.
        /// </summary>
        private readonly List<OutOfEnergyCardView> cards = new List<OutOfEnergyCardView>();
        /// <summary>
        /// Set in Init and reported as the purchase source by TrackPurchase.
        /// </summary>
        private OutOfEnergyFunnelSource source;

        public IEnumerator Init(RectTransform origin, OutOfEnergyFunnelSource source)
        {
            this.source = source;
            HudController.Display(HudGroupType.OutOfEnergy);
            SceneRoot.TitleText.text = LocalisationService.GetText("popup.energy.out_of_energy.title");
            SceneRoot.SubtitleText.text = LocalisationService.GetText("popup.energy.out_of_energy.subtitle");

            // Each step starts only after the previous one has finished. The cards therefore exist
            // before Display runs, and the close and buy listeners are added only after Display
            // has ended.
            return base.Init()
                .ContinueWith(InitCards)
                .ContinueWith(() => Display(origin))
                .ContinueWith(AddListeners);
        }

        /// <summary>
        /// Builds the cards anew from the current offers.
        /// </summary>
        public void InitCards()
        {
            // Old cards are destroyed first, so a second call replaces the cards instead of adding
            // to them.
            foreach (var card in cards)
            {
                Object.Destroy(card.gameObject);
            }

            cards.Clear();
            // The reward tiers (for connecting to Facebook, for a new volume) are given, not sold.
            var constants = ConstantsConfigService.EnergyConstantsConfig;
            // Without an energy constants config no tier is excluded, and every refill config
            // becomes a card.
            var rewardTiers = constants != null
                ? new[] {constants.FacebookRewardTierId, constants.VolumeUnlockRewardTierId}
                : new string[0];
            // The config order is kept. The index passed to CreateCard is the position among the
            // sellable offers, not in the full list, and it chooses the icon.
            var offers = EnergyOfferConfigService.GetRefillConfigs().Where(offer => !rewardTiers.Contains(offer.Id)).ToList();
            for (var index = 0; index < offers.Count; index++)
            {
                cards.Add(CreateCard(offers[index], index));
            }
        }

        public override void Dispose()
        {
            foreach (var card in cards)
            {
                if (card != null)
                {
                    card.BuyButton.onClick.RemoveAllListeners();
                }
            }

            base.Dispose();
        }

        protected override void AddListeners()
        {
            AddListeners(SceneRoot.CloseButton);
            base.AddListeners();
        }

        protected override void OnCloseAction()
        {
            HudController.DisplayPrevious();
            Hide();
        }

        private OutOfEnergyCardView CreateCard(EnergyOfferConfig offer, int index)
        {
            // The clone is activated explicitly because it takes the active state of the prefab.
            var card = Instantiate(SceneRoot.RegularCardPrefab, SceneRoot.CardContainer);
            card.gameObject.SetActive(true);
            if (SceneRoot.CardIcons != null && SceneRoot.CardIcons.Length > 0)
            {
                // Icons are chosen by position and clamped to the last icon. With three icons, the
                // fifth card (index 4) gets CardIcons[2]. With no icons, the prefab's sprite
                // stays.
                card.Icon.sprite = SceneRoot.CardIcons[Mathf.Min(index, SceneRoot.CardIcons.Length - 1)];
            }

            card.TitleText.text = LocalisationService.GetText("popup.energy.refill.title", "amount", offer.Refill);
            // Shows Refill whole bars of energy. Refill 2 with MaxEnergy 50 shows 100, and OnBuy
            // adds the same amount.
            card.AmountText.text = (offer.Refill * EnergyStateService.EnergyState.MaxEnergy).ToString();
            card.BuyButtonText.text = offer.Cost.CurrencyType.ToTextMeshProIcon().ToFormattedString() + " " + offer.Cost.Amount;
            // The lambda captures this card's offer, so each button buys its own offer. Dispose
            // removes these listeners.
            card.BuyButton.onClick.AddListener(() => OnBuy(offer));
            return card;
        }

        private void OnBuy(EnergyOfferConfig offer)
        {
            if (!CurrencyStateService.CanBuy(offer.Cost))
            {
                // Only the missing part of the cost goes to the out-of-currency popup, along with
                // this popup's HUD group. Nothing is charged and this popup stays open.
                var missing = CurrencyStateService.GetMissingCurrency(offer.Cost);
                InjectionService.Inject(new OpenOutOfCurrencyPopupCommand(missing, null, OutOfCurrencyFunnelSource.OutOfEnergy, HudGroupType.OutOfEnergy))
                    .Execute();
                return;
            }

            // Worked out once, so the energy added and the amount the reward screen shows are the
            // same number as the card text.
            var amount = offer.Refill * EnergyStateService.EnergyState.MaxEnergy;
            // The currency removal and the energy gain run together as one Save action.
            GameStateService.Save(() =>
            {
                CurrencyStateService.RemoveCurrency(offer.Cost);
                EnergyStateService.AddEnergy(amount);
            });
            TrackPurchase(offer);

            // Maps Refill to a reward type. Refill 1 gives value 0 and Refill 2 gives value 1.
            // Anything above ThreeBars + 1 is clamped to ThreeBars, and Refill 0 or below gives 0.
            var rewardType = (EnergyRewardType) Mathf.Clamp(offer.Refill - 1, 0, (int) EnergyRewardType.ThreeBars);
            // The HUD is restored and the reward is shown only after the hide finishes. The chain
            // is started here instead of being returned, because OnBuy is a click handler.
            HideAndAwait()
                .ContinueWith(() => HudController.DisplayPrevious())
                .ContinueWith(() => InjectionService.Inject(new DisplayEnergyFullScreenRewardCommand(rewardType, amount)).Execute())
                .StartAndCatch();
        }

        private void TrackPurchase(EnergyOfferConfig offer)
        {
            // One purchase event per bought offer: the spent currency type and amount, the offer
            // id and its tracking subtype, and the funnel source stored by Init.
            var properties = new Dictionary<string, object>
            {
                {"stype", "energy"},
                {"stype2", offer.TrackingSubType()},
                {"itemid", offer.Id},
                {"currency", offer.Cost.CurrencyType.AsString()},
                {"qty", offer.Cost.Amount},
                {"source", source.ToPurchaseSource()},
            };
            TrackingService.Track("purchase", properties);
        }
    }
}
