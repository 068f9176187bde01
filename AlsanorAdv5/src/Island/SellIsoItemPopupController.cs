using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Asks whether to sell a placed item whose config lets it be sold (can_be_sold); the sell
    /// button of any other item does nothing. Selling takes it off the island and out of the saved
    /// state, gives back half its shop cost (rounded down, in the shop's currency) and takes away
    /// the flowers its level was worth; cancel, close and the background only close the popup.
    /// </summary>
    public class SellIsoItemPopupController : PopupSceneController<SellIsoItemPopupController, SellIsoItemPopupRoot>
    {
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject] public CurrencyStateService CurrencyStateService { private get; set; }
        [Inject] public FlowerStateService FlowerStateService { private get; set; }
        [Inject] public GridMap GridMap { private get; set; }
        [Inject] public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

        private IsoItemState isoItem;

        public IEnumerator Init(IsoItemState isoItem, RectTransform origin = null)
        {
            this.isoItem = isoItem;
            var price = SellPrice;
            SceneRoot.TitleText.text = LocalisationService.GetText("popup.sell_iso_item.title");
            SceneRoot.BodyText.text = LocalisationService.GetText("popup.sell_iso_item.body", LocalisationService.GetIsoItemName(isoItem.Config.Id), price.Amount);
            SceneRoot.SellButtonText.text = price.Amount.ToString();
            SceneRoot.SellButton.interactable = isoItem.Config.Behaviour.CanBeSold;

            AddListeners(SceneRoot.CancelButton);
            SceneRoot.SellButton.onClick.AddListener(OnSell);
            AddListeners(SceneRoot.BlockingBackground);
            return Display(origin);
        }

        public CostConfig SellPrice
        {
            get { return new CostConfig { CurrencyType = isoItem.Config.Cost.CurrencyType, Amount = isoItem.Config.Cost.Amount / 2 }; }
        }

        /// <summary>
        /// Sells the item; false when it can't be sold or is not (or no longer) on the island.
        /// </summary>
        public bool Sell()
        {
            if (!isoItem.Config.Behaviour.CanBeSold)
            {
                return false;
            }

            var price = SellPrice;
            var sold = false;
            GameStateService.Save(() =>
            {
                sold = IsoItemStateService.Remove(isoItem);
                if (sold)
                {
                    CurrencyStateService.AddCurrency(price);
                    FlowerStateService.RemoveFlowers(isoItem.GetFlowers());
                }
            });
            if (!sold)
            {
                return false;
            }

            GridMap.Remove(isoItem);
            if (IsoItemViewControllerService.GetViewController(isoItem) != null)
            {
                IsoItemViewControllerService.Remove(isoItem);
            }
            InjectionService.Inject(new UpdateConnectedNeighboursCommand(isoItem, isoItem.Origin)).Execute();
            OnCloseAction();
            return true;
        }

        protected override void RemoveListeners()
        {
            SceneRoot.SellButton.onClick.RemoveListener(OnSell);
            base.RemoveListeners();
        }

        private void OnSell()
        {
            Sell();
        }
    }
}
