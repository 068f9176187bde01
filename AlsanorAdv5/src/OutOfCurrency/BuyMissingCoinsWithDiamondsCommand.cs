/*
 * Covers a coin shortfall by buying a store product with its configured cost currency, choosing
 * the path at the moment Execute is called. If the cost is affordable, the cost is removed, the
 * purchase tracked, and every product reward claimed and tracked inside one state save. The
 * out-of-coins popup then closes and doobers fly the received coins to the HUD. If not, it closes
 * the out-of-coins popup and opens an out-of-currency popup for the missing cost amount. It then
 * waits while a purchase-failed popup is on top and reopens the out-of-coins popup with the
 * original shortfall and HUD. HUD resource updates are paused at the start and resumed on both
 * paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.PurchaseFailed;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.OutOfCurrency
{
    public class BuyMissingCoinsWithDiamondsCommand : ICommandAsync
    {
        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        [Inject]
        public HudViewControllerService HudViewControllerService { private get; set; }

        [Inject]
        public CurrencyStateService CurrencyStateService { private get; set; }
        
        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public HudController HudController { private get; set; }

        [Inject]
        public RewardControllerFactory RewardControllerFactory { private get; set; }

        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        /// <summary>
        /// The coin shortfall that started this command. On success, its currency type selects the
        /// reward amount and the doober resource; on failure, it is passed back unchanged when the
        /// out-of-coins popup is reopened.
        /// </summary>
        private readonly CostConfig missingCoins;
        private readonly StoreProduct storeProduct;
        private readonly int sortingOrder;
        /// <summary>
        /// The HUD group shown again before the doobers fly, and the one handed to the reopened
        /// popup on the failure path.
        /// </summary>
        private readonly HudGroupType previousHud;

        public BuyMissingCoinsWithDiamondsCommand(CostConfig missingCoins, StoreProduct storeProduct, int sortingOrder,
            HudGroupType previousHud)
        {
            this.missingCoins = missingCoins;
            this.storeProduct = storeProduct;
            this.sortingOrder = sortingOrder;
            this.previousHud = previousHud;
        }


        public IEnumerator Execute()
        {
            return PurchaseProduct();
        }

        /// <summary>
        /// This is not an iterator, so updates are paused and the branch is chosen when Execute is
        /// called, not when the returned enumerator is first advanced.
        /// </summary>
        private IEnumerator PurchaseProduct()
        {

            HudViewControllerService.PreventUpdates();
            if (CurrencyStateService.CanBuy(storeProduct.Config.Cost))
            {
                // BuyUsingCoins is called here while the chain is built, so the save and reward
                // claims happen before anything is enumerated. The next step ignores its true
                // result.
                return BuyUsingCoins()
                    .ContinueWith(result => CloseOutOfCoinsPopup())
                    .ContinueWith(OnPurchaseComplete);
            }
            else
            {
                return StartOutOfCoinsFlow();
            }


        }

        private IEnumerator<bool> BuyUsingCoins()
        {
            // Reward controllers are created before the save, so the same instances are claimed
            // and tracked inside it.
            var rewards = RewardControllerFactory.Create(storeProduct.Config.Rewards);

            // Currency removal, purchase tracking, and each claim with its income event all run
            // inside the one save callback.
            GameStateService.Save(() =>
            {
                CurrencyStateService.RemoveCurrency(storeProduct.Config.Cost);
                TrackPurchase();

                foreach (var reward in rewards)
                {
                    reward.Claim();
                    TrackIncome(reward);
                }
            });


            //force updates again, so doobers will fly to the correct spot in case the save changed the currency value
            HudViewControllerService.GetController(storeProduct.Config.Cost.CurrencyType.ToResourceType()).ForceUpdateResource();

            return Coroutines.Coroutines.Yield(true);
        }

        private IEnumerator StartOutOfCoinsFlow()
        {
            // Updates paused at the start of PurchaseProduct resume straight away, since no
            // doobers fly on this path.
            HudViewControllerService.ContinueUpdates();
            return CloseOutOfCoinsPopup()
                .ContinueWith(OpenOutOfDiamondsPopup)
                .ContinueWith(AwaitPurchaseFailedPopupToBeClosed)
                .ContinueWith(ReOpenOutOfCoinsPopup);
        }

        private IEnumerator AwaitPurchaseFailedPopupToBeClosed()
        {
            // Polls every tenth of a second. If the purchase-failed popup is not on top at the
            // first check, the wait ends at once.
            while (PopupLoader.GetTopControllerType() == typeof(PurchaseFailedPopupController))
            {
                yield return AwaitConstants.WaitTenthSecond;
            }
        }

        private IEnumerator CloseOutOfCoinsPopup()
        {
            return CloseCurrentPopup();
        }

        private IEnumerator OpenOutOfDiamondsPopup()
        {
            // The shortfall passed on is in the product's cost currency, not in coins.
            var missingDiamonds = CurrencyStateService.GetMissingCurrency(storeProduct.Config.Cost);
            return InjectionService
                .Inject(new OpenOutOfCurrencyPopupCommand(missingDiamonds, null, OutOfCurrencyFunnelSource.OutOfCurrency))
                .Execute();
        }

        private IEnumerator ReOpenOutOfCoinsPopup()
        {
            return InjectionService
                .Inject(new OpenOutOfCurrencyPopupCommand(missingCoins, null, OutOfCurrencyFunnelSource.OutOfCurrency, previousHud))
                .Execute();
        }

        private IEnumerator CloseCurrentPopup()
        {
            var popupController = SceneLoader.GetLoadedController<OutOfCurrencyPopupController>();
            if (popupController != null)
            {
                return popupController.Close();
            }

            // With no out-of-currency popup loaded, an empty enumerator keeps the chain going.
            return Coroutines.Coroutines.Empty();
        }

        /// <summary>
        /// Runs as the last step of the success chain. The HUD switch, doober flight and update
        /// resume are started as a detached coroutine with StartAndCatch, so the command can finish
        /// before the doobers land.
        /// </summary>
        private void OnPurchaseComplete()
        {
            // Paused again so the HUD does not jump to the new total before the doobers land;
            // updates resume only after the fly command finishes.
            HudViewControllerService.PreventUpdates();

            var resource = missingCoins.ToDooberResource();
            // The doober count is the product's reward in the shortfall's currency, not the
            // shortfall itself. For example, a product granting 500 coins against a shortfall of
            // 120 flies 500.
            resource.Amount = storeProduct.SingleRewardOrDefault(missingCoins.CurrencyType).Amount;
            // Doobers start at the screen centre, for example (540, 960) on a 1080 by 1920 screen,
            // and block input while flying.
            var config = new DooberFlyConfig
            {
                Direction = DooberFlyDirection.ToResource,
                Resource = resource,
                ScreenPos = new Vector2(Screen.width, Screen.height) * 0.5f,
                SortingOrder = sortingOrder,
                ShowFlourish = true,
                BlockInput = true
            };

            CloseCurrentPopup();

            ((IEnumerator) Coroutines.Coroutines.Yield(HudController.Display(previousHud)))
                .ContinueWith(() => InjectionService.Inject(new ResourceDooberFlyCommand(resource.Type, config))
                    .Execute())
                .ContinueWith(() => { HudViewControllerService.ContinueUpdates(); })
                .StartAndCatch();
        }

        private void TrackPurchase()
        {
            var cost = storeProduct.Config.Cost;
            // The currency entry is the lowercased enum name of the cost type, and qty is the cost
            // amount. This event is sent once per purchase, while income is sent once per reward.
            var properties = new Dictionary<string, object>
            {
                {"stype", "store"},
                {"itemid", storeProduct.Config.Id},
                {"currency", cost.CurrencyType.ToString().ToLower()},
                {"qty", cost.Amount},
                {"source", "iso"}
            };
            TrackingService.Track("purchase", properties);
        }

        private void TrackIncome(RewardController reward)
        {
            // The reward's default parameters are kept; stype is overwritten, and stype2 and
            // package are set to tie the income to this product.
            var properties = reward.DefaultTrackingParameters();
            properties["stype"] = "transaction";
            properties["stype2"] = "product";
            properties["package"] = storeProduct.Config.Id;
            TrackingService.Track("income", properties);
        }
    }
}
