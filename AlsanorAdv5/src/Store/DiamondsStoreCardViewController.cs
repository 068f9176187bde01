/*
 * Controls the card view for diamond products. Update refreshes the base card and marks the card
 * as best value when it is the last one. It then sets the icon sprite whose name equals the
 * product id and shows or hides the best-value badge. InitText fills the amount line with a
 * localised string that contains the diamond icon and the reward amount.
 */
namespace Alsanor.Adv5.Store
{
    using Core;
    using Services;
    using System.Linq;
    using UnityEngine;

    public class DiamondsStoreCardViewController : StoreCardViewController
    {
        private bool isBestValue;

        protected override void InitText()
        {
            var reward = Product.SingleReward();
            View.AmountText.text = LocalisationService.GetText(
                "popup.currency.out_of_diamonds.amount",
                "icon_diamonds", TextMeshProConstants.Diamonds.ToFormattedString(string.Empty),
                "amount", reward.Amount);
            base.InitText();
        }

        public override void Update(StorePopupData data, int index)
        {
            base.Update(data, index);
            // Only the card flagged as last in the popup data gets the best-value badge.
            this.isBestValue = data.IsLastCard;

            InitIcon();
            InitSpecialOffer();
        }

        private void InitIcon()
        {
            ((SpecialOfferStoreCardView)View).Icon.sprite = GetIcon();
            ((SpecialOfferStoreCardView)View).Icon.SetNativeSize();
        }

        private void InitSpecialOffer()
        {
            ((SpecialOfferStoreCardView)View).SpecialOffer.SetActive(isBestValue);
            ((SpecialOfferStoreCardView)View).SpecialOfferText.text = LocalisationService.GetText("popup.currency.best_value");
        }

        private Sprite GetIcon()
        {
            foreach (var icon in ((SpecialOfferStoreCardView)View).Icons)
            {
                if (icon.name == Product.Config.Id)
                {
                    return icon;
                }
            }

            // When no sprite name matches, falls back to the first sprite, or to null if Icons is
            // empty.
            return ((SpecialOfferStoreCardView)View).Icons.FirstOrDefault();
        }
    }
}
