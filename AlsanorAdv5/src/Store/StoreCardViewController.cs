namespace Alsanor.Adv5.Store
{
    using Core;
    using Services;

    /// <summary>
    /// One card of the store list: a product's title, amount and price, and its buy button. The
    /// coins cards use this class as it is; diamonds and star box cards extend it. Buying is left
    /// to the store popup, which pays with diamonds or with money as the product asks.
    /// </summary>
    public class StoreCardViewController : CellViewController<StorePopupData, StoreCardView>
    {
        [Inject]
        public LocalisationService LocalisationService { protected get; set; }

        [Inject]
        public InjectionService InjectionService { protected get; set; }

        [Inject]
        public StorePopupController StorePopupController { private get; set; }

        protected StoreProduct Product { get; private set; }

        /// <summary>
        /// The position of the product in its category's list.
        /// </summary>
        protected int ProductIndex { get; private set; }

        public override void Update(StorePopupData data, int index)
        {
            Product = data.StoreProduct;
            ProductIndex = data.Index;

            View.AmountText.text = Product.Config.Rewards.Length == 1 ? Product.SingleReward().Amount.ToString() : string.Empty;
            InitText();
            InitBuyButton();
        }

        public override void Dispose()
        {
            if (View != null)
            {
                View.BuyButton.onClick.RemoveAllListeners();
            }

            base.Dispose();
        }

        /// <summary>
        /// The title and the price: diamonds for products that cost diamonds, else the store's
        /// localised price. Subclasses set their amount text first.
        /// </summary>
        protected virtual void InitText()
        {
            View.TitleText.text = LocalisationService.GetText(Product.GetTitleTextKey());
            View.BuyButtonText.text = Product.DoesCostDiamonds()
                ? TextMeshProConstants.Diamonds.ToFormattedString() + " " + Product.Config.Cost.Amount
                : Product.LocalizedPriceString();
        }

        protected virtual void OnBuyButton()
        {
            StorePopupController.BuyProduct(Product);
        }

        private void InitBuyButton()
        {
            View.BuyButtonImage.sprite = Product.DoesCostDiamonds() ? View.DiamondsButtonSprite : View.IapButtonSprite;
            // Cards are reused for other products, so the old listener goes first.
            View.BuyButton.onClick.RemoveAllListeners();
            View.BuyButton.onClick.AddListener(OnBuyButton);
        }
    }
}
