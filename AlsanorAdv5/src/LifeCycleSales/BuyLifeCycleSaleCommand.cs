/*
 * Runs one purchase of a life-cycle sale offer as a chained coroutine. HUD updates are paused
 * first. The offer is then paid through in-app purchasing when a store product is supplied, and
 * with in-game currency otherwise. The bool from the purchase step is passed to
 * HandlePurchaseResult, which plays the reward-claimed sequence only for true. The blocking layer
 * is loaded only on the in-app path, so the steps that hide or close it look it up and use
 * null-conditional calls. The chain always ends by closing that layer and resuming HUD updates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.OutOfCurrency;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.LifeCycleSales
{
    public class BuyLifeCycleSaleCommand : ICommandAsync
    {
        [Inject] public HudViewControllerService HudViewControllerService { private get; set; }
        [Inject] public LifeCycleSalesPopupController LifeCycleSalesPopupController { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public InAppPurchasingService InAppPurchasingService { private get; set; }
        [Inject] public ITrackingService TrackingService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public CurrencyStateService CurrencyStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public LifeCycleSaleStateService LifeCycleSaleStateService { private get; set; }

        private readonly LifeCycleSaleState saleState;
        private readonly RewardController reward;
        private readonly OptionalResult<StoreProduct> storeProduct;
        private readonly LifeCycleOffersConfig offerConfig;
        private readonly Vector3 worldSpawnPosition;

        /// <summary>
        /// Captures everything the purchase needs up front. The card view passes its transform
        /// position as worldSpawnPosition, which is later converted to a screen point to place the
        /// reward-claimed sequence.
        /// </summary>
        public BuyLifeCycleSaleCommand(LifeCycleSaleState saleState, OptionalResult<StoreProduct> storeProduct, LifeCycleOffersConfig offerConfig, RewardController reward, Vector3 worldSpawnPosition)
        {
            this.saleState = saleState;
            this.storeProduct = storeProduct;
            this.offerConfig = offerConfig;
            this.reward = reward;
            this.worldSpawnPosition = worldSpawnPosition;
        }

        /// <summary>
        /// UnblockScreenAndHud is the last step for both a true and a false purchase result. That
        /// means the HUD is resumed and any blocking layer is closed even when nothing was bought.
        /// </summary>
        public IEnumerator Execute()
        {
            return Coroutines.Coroutines.Empty()
                             .ContinueWith(() => BlockHud())
                             .ContinueWith(() => BuyUsingIapOrCurrency())
                             .ContinueWith(purchaseSuccess => HandlePurchaseResult(purchaseSuccess))
                             .ContinueWith(() => UnblockScreenAndHud());
        }

        /// <summary>
        /// A store product means a real-money purchase, which first loads and shows the blocking
        /// layer. Without one the offer is priced in currency. Both branches yield the success flag
        /// consumed by HandlePurchaseResult.
        /// </summary>
        private IEnumerator<bool> BuyUsingIapOrCurrency()
        {
            if (storeProduct.HasValue)
            {
                return BlockScreen().ContinueWith(() => InAppPurchasingService.BuyLifeCycleSale(storeProduct.Value, offerConfig.PackageId, offerConfig.OfferId));
            }

            return TryAndBuyUsingCurrency();
        }

        /// <summary>
        /// Pays with currency only when CanBuy approves the full Cost. Otherwise the player is sent
        /// to the out-of-currency flow and the result is false.
        /// </summary>
        private IEnumerator<bool> TryAndBuyUsingCurrency()
        {
            if (CurrencyStateService.CanBuy(offerConfig.Cost))
            {
                return BuyUsingCurrency();
            }

            return ShowOutOfCurrencyPopup();
        }

        private IEnumerator<bool> BuyUsingCurrency()
        {

            // Currency removal, reward claim and marking the offer purchased are grouped in the
            // single callback handed to GameStateService.Save.
            GameStateService.Save(() =>
            {
                CurrencyStateService.RemoveCurrency(offerConfig.Cost);
                reward.Claim();
                LifeCycleSaleStateService.PurchaseOffer(offerConfig.PackageId, offerConfig.OfferId);
            });

            TrackPurchase(offerConfig);
            TrackIncome(saleState.PackageId, reward);

            // BlockHud has paused regular HUD updates. The counter for the spent currency is
            // therefore explicitly asked to refresh here.
            HudViewControllerService.GetController(offerConfig.Cost.CurrencyType.ToResourceType()).ForceUpdateResource(true);

            // Currency purchases complete synchronously, so success is returned directly as a true
            // result.
            return Coroutines.Coroutines.Yield(true);
        }

        /// <summary>
        /// Builds the income event on top of the reward's own default tracking parameters. It
        /// overwrites or adds the stype, stype2 and package keys.
        /// </summary>
        private void TrackIncome(string package, RewardController reward)
        {
            var commonTrackingParameters = reward.DefaultTrackingParameters();
            commonTrackingParameters["stype"] = "transaction";
            commonTrackingParameters["stype2"] = "product";
            commonTrackingParameters["package"] = package;
            TrackingService.Track("income", commonTrackingParameters);
        }

        /// <summary>
        /// The popup command gets the shortfall computed from the offer cost and the LifeCycleOffer
        /// funnel source. Returning false makes HandlePurchaseResult skip the reward sequence.
        /// </summary>
        private IEnumerator<bool> ShowOutOfCurrencyPopup()
        {
            var missingCurrency = CurrencyStateService.GetMissingCurrency(offerConfig.Cost);

            InjectionService.Inject(new OpenOutOfCurrencyPopupCommand(missingCurrency, null, OutOfCurrencyFunnelSource.LifeCycleOffer)).Execute();

            return Coroutines.Coroutines.Yield(false);
        }

        /// <summary>
        /// On success, the screen position and canvas sorting order are read before the popup may
        /// be closed below, so the reward sequence still gets them. The blocking layer is only
        /// hidden here; it is closed later by UnblockScreenAndHud. Iso-item rewards close the sale
        /// popup before the reward sequence starts, while other rewards leave it open.
        /// </summary>
        private IEnumerator HandlePurchaseResult(bool purchaseSuccess)
        {
            if (purchaseSuccess)
            {
                var screenPos = LifeCycleSalesPopupController.SceneRoot.Canvas.worldCamera.WorldToScreenPoint(worldSpawnPosition);
                var sortinOrder = LifeCycleSalesPopupController.SceneRoot.Canvas.sortingOrder;

                TrackPurchaseComplete();

                var rewardList = new List<RewardController> { reward };

                return FadeOutBlockScreen()
                    .ContinueWith(() =>
                    {
                        if (reward is IsoItemRewardController)
                        {
                            LifeCycleSalesPopupController.Close();
                        }
                    })
                    .ContinueWith(()
                        => InjectionService.Inject(
                            new ShowRewardClaimedSequenceCommand(
                                rewardList, screenPos, sortinOrder))
                            .Execute());
            }

            return Coroutines.Coroutines.Empty();
        }

        private void TrackPurchaseComplete()
        {
            var dataPoints = new Dictionary<string, object>();

            dataPoints.SafeAdd("user_action", "purchase");
            // Whole seconds left in the sale, truncated by the cast: 90.7 s left gives 90. The
            // value is negative once EndTime has passed.
            dataPoints.SafeAdd("time_remaining", (long)(saleState.EndTime - Scheduler.UtcNow).TotalSeconds);
            dataPoints.SafeAdd("urgency", saleState.IsSaleEndingSoon(Scheduler));
            dataPoints.SafeAdd("segment", saleState.Segment);
            dataPoints.SafeAdd("package_id", saleState.PackageId);
            dataPoints.SafeAdd("offer_id", offerConfig.OfferId);
            dataPoints.SafeAdd("highlight", offerConfig.HasRibbon);
            TrackingService.Track("lco", dataPoints);
        }

        /// <summary>
        /// Records the currency spend: the currency type name lowercased and the cost amount as
        /// qty, under the offer id.
        /// </summary>
        private void TrackPurchase(LifeCycleOffersConfig config)
        {
            var offer = config.Cost;
            Dictionary<string, object> commonData = new Dictionary<string, object>
            {
                {"stype","lco"},
                {"itemid",config.OfferId},
                {"currency", offer.CurrencyType.ToString().ToLower()},
                {"qty",offer.Amount},
                {"source","lco"}
            };

            TrackingService.Track("purchase", commonData);
        }

        private void BlockHud()
        {
            HudViewControllerService.PreventUpdates();
        }

        private IEnumerator UnblockScreenAndHud()
        {
            return UnblockScreen()
                .ContinueWith(() => HudViewControllerService.ContinueUpdates());
        }

        /// <summary>
        /// Loads the blocking layer scene additively and makes it visible once its controller is
        /// available. It is used only on the in-app purchase path.
        /// </summary>
        private IEnumerator BlockScreen()
        {
            return SceneLoader.Load<BlockingLayerController>(typeof(BlockingLayerRoot), UnityEngine.SceneManagement.LoadSceneMode.Additive, false)
                              .ContinueWith((BlockingLayerController controller) =>
                              {
                                  controller.SetVisible(true);
                              });
        }

        /// <summary>
        /// Hides the blocking layer but keeps it loaded. If no controller is found, nothing
        /// happens.
        /// </summary>
        private IEnumerator FadeOutBlockScreen()
        {
            var controller = (BlockingLayerController)SceneLoader.GetLoadedController(typeof(BlockingLayerController));
            controller?.SetVisible(false);

            return Coroutines.Coroutines.Empty();
        }

        /// <summary>
        /// Closes the blocking layer, if one is loaded, before HUD updates resume.
        /// </summary>
        private IEnumerator UnblockScreen()
        {
            var controller = (BlockingLayerController)SceneLoader.GetLoadedController(typeof(BlockingLayerController));
            controller?.Close();

            return Coroutines.Coroutines.Empty();
        }
    }
}
