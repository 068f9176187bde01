/*
 * Binds one offer card view to a sale state and offer config. Init sets the title, reward
 * description, discount badges, ribbon and availability animator flags, loads the reward image and
 * wires the buy button. A press disables the button and runs BuyLifeCycleSaleCommand. Afterwards
 * UpdateVisualState re-reads the sale state and takes one of three paths: close the popup after
 * the purchased animation when the whole sale is sold out, stamp only this card, or re-enable the
 * button. Init may run again on the same view, so old listeners and any pending image load are
 * dropped first.
 */
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.LifeCycleSales
{
    public class LifeCycleOfferCardViewController
    {
        [Inject] public LocalisationService LocalisationService { private get; set; }
        [Inject] public RewardControllerFactory RewardControllerFactory { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public LifeCycleSalesPopupController LifeCycleSalesPopupController { private get; set; }
        [Inject] public ClientConfigService ClientConfigService { private get; set; }

        private readonly Log Log = Log.Logger<LifeCycleOfferCardViewController>();
        /// <summary>
        /// Animator parameter hashes are computed once and shared by every card.
        /// </summary>
        private static readonly int CardAvailableBool = Animator.StringToHash("card_available");
        private static readonly int RibbonVisibleBool = Animator.StringToHash("ribbon_visible");
        private static readonly int DiscountVisibleBool = Animator.StringToHash("discount_visible");
        private static readonly int PurchasedTrigger = Animator.StringToHash("purchased");
        private LifeCycleOfferCardView view;
        private LifeCycleSaleState saleState;
        private LifeCycleOffersConfig offerConfig;
        private OptionalResult<StoreProduct> storeProduct;
        private RewardController reward;
        private IsoItemUIController isoItemUiController;
        /// <summary>
        /// Tracks the image load in flight so a later load can dispose it before starting a new
        /// one.
        /// </summary>
        private Future<object> loadImageFuture;

        /// <summary>
        /// States reported by the card's AnimationEventDispatcher. Idle is the starting state and
        /// Purchased is awaited before the popup closes.
        /// </summary>
        private enum CardAnimationState
        {
            Idle,
            Purchased,
        }

        public void Init(LifeCycleOfferCardView view, LifeCycleSaleState saleState, LifeCycleOffersConfig offerConfig, OptionalResult<StoreProduct> storeProduct)
        {
            this.view = view;
            this.saleState = saleState;
            this.offerConfig = offerConfig;
            this.storeProduct = storeProduct;
            // Only the first created reward is used. Configs with more rewards only produce a
            // warning and their extra rewards are ignored by the card.
            var rewards = RewardControllerFactory.Create(offerConfig.Rewards);
            if (rewards.Length > 1)
            {
                Log.Warn("offer: {0} has more than 1 reward configured. This is currently not supported.", offerConfig.OfferId);
            }

            reward = rewards[0];

            // Clears any trigger still set from an earlier use of this view, such as purchased,
            // before the bools are set again.
            view.Animator.ResetAllTriggers();
            InitText();
            InitValueBadges();
            InitRibbon();
            InitPurchasedStamp();
            LoadImage();
            InitButton();
        }

        private void InitText()
        {
            // A missing offer-specific title falls back to the generic offer text, with a warning.
            if (LocalisationService.HasText(offerConfig.OfferId))
            {
                view.TitleText.text = LocalisationService.GetText(offerConfig.OfferId);
            }
            else
            {
                Log.Warn("No localisation found for: {0}", offerConfig.OfferId);
                view.TitleText.text = LocalisationService.GetText("lco.offer.generic");
            }

            var rewardView = InjectionService.Inject(new RewardViewInfo(reward));

            view.CurrencyText.text = rewardView.GetDescriptionText();
            view.CurrencyText.color = rewardView.GetColor();

            InitValueText();
            view.PurchasedStampText.text = LocalisationService.GetText("popup.lco.purchased_stamp");
            view.BuyButtonText.text = GetBuyButtonText();
        }

        /// <summary>
        /// Discount 0 or below writes the off-price text with the discoff key; a positive discount
        /// writes the added-value text. The amount is always the absolute value: -30 shows 30 off,
        /// and 20 shows 20 added. For 0, the text is written but no badge is shown.
        /// </summary>
        private void InitValueText()
        {
            var valueText = offerConfig.Discount <= 0 ? view.OffPriceText : view.AddedValueText;
            var valueCode = offerConfig.Discount <= 0 ? "popup.lco.discount.discoff" : "popup.lco.discount.desc";
            valueText.text = LocalisationService.GetText(valueCode, new object[]{
                "amount", Mathf.Abs(offerConfig.Discount)
            });
        }

        /// <summary>
        /// A positive discount shows the added-value badge, a negative one the off-price badge, and
        /// zero neither. The discount animation flag also requires the offer not to be sold out.
        /// </summary>
        private void InitValueBadges()
        {
            view.AddedValueBadge.SetActive(offerConfig.Discount > 0);
            view.OffPriceBadge.SetActive(offerConfig.Discount < 0);
            view.Animator.SetBool(DiscountVisibleBool, offerConfig.Discount != 0 && !saleState.IsOfferSoldOut(offerConfig.OfferId));
        }

        private void InitRibbon()
        {
            view.Animator.SetBool(RibbonVisibleBool, offerConfig.HasRibbon && !saleState.IsOfferSoldOut(offerConfig.OfferId));
        }

        private void InitPurchasedStamp()
        {
            view.Animator.SetBool(CardAvailableBool, !saleState.IsOfferSoldOut(offerConfig.OfferId));
        }

        /// <summary>
        /// Iso-item rewards render through the iso-item view; every other reward uses a single
        /// sprite. Exactly one of the two objects is left active.
        /// </summary>
        private void LoadImage()
        {
            if (reward is IsoItemRewardController)
            {
                LoadIsoItemImage();
                view.CurrencyImage.gameObject.SetActive(false);
                view.IsoItemUiView.gameObject.SetActive(true);
            }
            else
            {
                LoadSingelImage();
                view.CurrencyImage.gameObject.SetActive(true);
                view.IsoItemUiView.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The iso-item controller is created once and reused on re-init. The cancellation token is
        /// tied to the view, so the load stops with it.
        /// </summary>
        private void LoadIsoItemImage()
        {
            var config = ((IsoItemRewardController)reward).RewardConfig;
            if (isoItemUiController == null)
            {
                isoItemUiController = InjectionService.Inject(new IsoItemUIController(view.IsoItemUiView));
            }
            loadImageFuture.SafeDispose();
            loadImageFuture = isoItemUiController.InitAsync(config).StartAndCatch(GameObjectCancelation.CreateCancelationToken(view));
        }

        /// <summary>
        /// Scale is reset to one before the sprite is shown, so a reused view does not keep a scale
        /// set earlier.
        /// </summary>
        private void LoadSingelImage()
        {
            loadImageFuture.SafeDispose();
            loadImageFuture = Coroutines.Coroutines.Empty()
                .ContinueWith(() => reward.GetPileSprite())
                .ContinueWith(sprite =>
                              {
                                  view.CurrencyImage.sprite = sprite;
                                  view.CurrencyImage.rectTransform.localScale = Vector3.one;
                                  if (reward is IsoItemRewardController)
                                  {
                                      view.CurrencyImage.rectTransform.localScale = view.CurrencyImage.IsoItemImageScale(ClientConfigService.AssetResolution);
                                  }
                              }).StartAndCatch(GameObjectCancelation.CreateCancelationToken(view));
        }

        private void InitButton()
        {
            // Clearing listeners keeps a repeated Init from attaching a second handler, which
            // would run one purchase command per handler on a single press.
            view.BuyButton.onClick.RemoveAllListeners();
            view.BuyButton.onClick.AddListener(OnBuyButton);
            view.BuyButtonImage.sprite = GetBuyButtonSprite();
        }

        /// <summary>
        /// Both enabled and interactable are turned off, so the button cannot start another
        /// purchase while the command runs. UpdateVisualState decides afterwards whether it comes
        /// back.
        /// </summary>
        private void OnBuyButton()
        {
            view.BuyButton.enabled = false;
            view.BuyButton.interactable = false;

            InjectionService.Inject(new BuyLifeCycleSaleCommand(saleState, storeProduct, offerConfig, reward, view.transform.position))
                            .Execute()
                            .ContinueWith(UpdateVisualState)
                            .StartAndCatch();
        }

        /// <summary>
        /// Checks the whole sale first, then this offer. A purchase that sells out the last offer
        /// closes the popup; selling out only this offer just stamps the card. Otherwise, including
        /// after a failed or cancelled purchase, the button is re-enabled.
        /// </summary>
        private void UpdateVisualState()
        {
            if (saleState.IsCurrentSaleSoldOut())
            {
                var animationDispatcher =
                    new WaitForAnimationState<CardAnimationState>(view.AnimationEventDispatcher,
                                                                  CardAnimationState.Idle);

                // The wait for the Purchased state is set up before MarkCardAsPurchased fires the
                // trigger that leads there. After that state plus a quarter second, the popup
                // closes.
                animationDispatcher.Await(CardAnimationState.Purchased)
                                   .ContinueWith(() => AwaitConstants.WaitQuaterSecond)
                                   .ContinueWith(ClosePopup)
                                   .StartAndAwait();

                MarkCardAsPurchased();
            }
            else if (saleState.IsOfferSoldOut(offerConfig.OfferId))
            {
                MarkCardAsPurchased();
            }
            else
            {
                ReEnableButton();
            }
        }

        private void ClosePopup()
        {
            LifeCycleSalesPopupController.Close();
        }

        /// <summary>
        /// Fires the purchased animation and clears all three bools, which hides the discount and
        /// ribbon and marks the card unavailable.
        /// </summary>
        private void MarkCardAsPurchased()
        {
            view.Animator.SetTrigger(PurchasedTrigger);
            view.Animator.SetBool(DiscountVisibleBool, false);
            view.Animator.SetBool(RibbonVisibleBool, false);
            view.Animator.SetBool(CardAvailableBool, false);
        }

        private void ReEnableButton()
        {
            view.BuyButton.interactable = true;
            view.BuyButton.enabled = true;
        }

        /// <summary>
        /// In-app offers show the store's localised price string. Currency offers show the currency
        /// icon followed by the cost amount.
        /// </summary>
        private string GetBuyButtonText()
        {
            if (storeProduct.HasValue)
            {
                return storeProduct.Value.Product.metadata.localizedPriceString;
            }

            return LocalisationService.GetText("popup.lco.generic.amount", new object[] { "icon", offerConfig.Cost.CurrencyType.ToTextMeshProIcon().ToFormattedString(), "amount", offerConfig.Cost.Amount });
        }

        /// <summary>
        /// In-app offers use the in-app sprite. Coins use the coins sprite, and any other currency
        /// falls back to the diamonds sprite.
        /// </summary>
        private Sprite GetBuyButtonSprite()
        {
            if (storeProduct.HasValue)
            {
                return view.IapButtonSprite;
            }

            return offerConfig.Cost.CurrencyType != CoreCurrencyTypes.Coins ? view.DiamondsButtonSprite : view.CoinsButtonSprite;
        }
    }
}
