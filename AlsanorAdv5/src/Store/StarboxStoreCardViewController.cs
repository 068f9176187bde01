/*
 * Controls the card view for starbox products. Update refreshes the base card, replaces the
 * spawned icon with the prefab for this card's index, and rebinds the info button to an injected
 * OpenStoreBoxInfoCommand. InitText shows the raw reward amount. The buy button sends a pay_funnel
 * tracking event before the base purchase handling runs.
 */
namespace Alsanor.Adv5.Store
{
    using Core;
    using Services;
    using UnityEngine;

    public class StarboxStoreCardViewController : StoreCardViewController
    {
        [Inject]
        public ITrackingService TrackingService { private get; set; }

        private StarboxStoreCardView View => base.View as StarboxStoreCardView;

        protected override void InitText()
        {
            var reward = Product.SingleReward();
            View.AmountText.text = reward.Amount.ToString();

            base.InitText();
        }

        public override void Update(StorePopupData data, int index)
        {
            base.Update(data, index);
            InitStarboxPrefabs();

            // Clearing the listeners first leaves a single handler even when Update runs
            // repeatedly on the same card.
            View.OpenBoxInfoButton.onClick.RemoveAllListeners();
            View.OpenBoxInfoButton.onClick.AddListener(OpenBoxInfo);
        }

        private void OpenBoxInfo()
        {
            InjectionService.Inject(
                new OpenStoreBoxInfoCommand(ProductIndex, View.OpenBoxInfoButton.GetComponent<RectTransform>()))
                .Execute();
        }

        private void InitStarboxPrefabs()
        {
            if (View.Icon != null)
            {
                // The previous icon is destroyed before a new one is spawned, so repeated updates
                // keep only one icon.
                Object.Destroy(View.Icon.gameObject);
            }

            // The index is clamped to the last prefab; for example, product index 5 with 3 icons
            // uses Icons[2].
            var card = View.Icons[Mathf.Min(View.Icons.Length - 1, ProductIndex)];
            View.Icon = Object.Instantiate(card);
            View.Icon.transform.SetParent(View.transform);
            // Made the first child so that it draws behind the card's other UI children.
            View.Icon.transform.SetAsFirstSibling();
            View.Icon.transform.localPosition = Vector3.zero;
            View.Icon.transform.localScale = Vector3.one;
            View.BoxParticleSystem = View.Icon.ParticleSystem;
        }

        protected override void OnBuyButton()
        {
            var properties = new System.Collections.Generic.Dictionary<string, object>
            {
                { "flow", "star_box" },
                { "step", "buy_product" },
            };
            TrackingService.Track("pay_funnel", properties);

            base.OnBuyButton();
        }
    }
}
