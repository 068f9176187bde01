/*
 * Buys a store product with in-game currency as an asynchronous command. Execute runs
 * PurchaseProduct, which pauses HUD updates and then takes one of two branches. If the cost is
 * affordable, it spends the cost and claims the rewards inside one game-state save. Otherwise it
 * blocks the screen, opens the out-of-currency popup and yields false. The completion callback
 * resumes HUD updates and, on success, spawns doobers that fly to the HUD counter for the
 * product's category. The injected properties must be set, for example through
 * InjectionService.Inject, before Execute runs.
 */
namespace Alsanor.Adv5.Store
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    using Coroutines;
    using Hud;
    using OutOfCurrency;
    using Services;
    using Shared;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using Core;

    public class BuyStoreProductWithDiamondsCommand : ICommandAsync
    {
        private readonly StoreProduct storeProduct;
        private readonly int sortingOrder;
        private readonly StoreCategory productStoreCategory;
        /// <summary>
        /// Maps a store category to the resource type the doobers show and the reward type whose
        /// amount they carry; only the Coins and Starbox categories have entries here.
        /// </summary>
        private readonly Dictionary<StoreCategory, DooberData> dooberResources = new Dictionary<StoreCategory, DooberData> {
            { StoreCategory.Coins, new DooberData(ResourceType.Coin, RewardType.Currency) },
            { StoreCategory.Starbox, new DooberData(ResourceType.Masterybox, RewardType.Starbox) },
        };

        public BuyStoreProductWithDiamondsCommand(StoreProduct storeProduct, int sortingOrder)
        {
            this.storeProduct = storeProduct;
            this.sortingOrder = sortingOrder;
            // The category is read once at construction and used later for the doober lookup.
            productStoreCategory = storeProduct.Config.Category;
        }

        [Inject]
        public HudViewControllerService HudViewControllerService { private get; set; }

        [Inject]
        public ITrackingService TrackingService { private get; set; }

        [Inject]
        public CurrencyStateService CurrencyStateService { private get; set; }

        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public RewardControllerFactory RewardControllerFactory { private get; set; }

        public IEnumerator Execute()
        {
            // Wraps the purchase coroutine so that its final bool result is passed to
            // OnPurchaseComplete.
            return Coroutines.OnComplete<bool>(PurchaseProduct(), success => { OnPurchaseComplete(success); });
        }

        private IEnumerator<bool> PurchaseProduct()
        {
            // HUD updates are paused here and resumed in OnPurchaseComplete after either branch
            // finishes.
            HudViewControllerService.PreventUpdates();

            // CanBuy chooses the branch; the out-of-currency branch yields false, so no doobers
            // are spawned.
            if (CurrencyStateService.CanBuy(storeProduct.Config.Cost))
            {
                return BuyUsingCurrency();
            }

            return ShowOutOfCurrencyPopup();
        }

        private IEnumerator<bool> BuyUsingCurrency()
        {
            // Reward controllers are built before the save, so the save callback only removes
            // currency, tracks and claims.
            var rewards = RewardControllerFactory.Create(storeProduct.Config.Rewards);

            // Inside the save, the cost is removed, the purchase is tracked, and then each reward
            // is claimed and tracked as income, in that order.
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

            // Forces a refresh of the HUD counter for the spent currency, because HUD updates are
            // still paused at this point.
            HudViewControllerService.GetController(storeProduct.Config.Cost.CurrencyType.ToResourceType()).ForceUpdateResource(true);
            // Yielding true marks the purchase as successful for OnPurchaseComplete.
            return Coroutines.Yield(true);
        }

        private IEnumerator<bool> ShowOutOfCurrencyPopup()
        {
            // First loads the blocking layer. Then it opens the out-of-currency popup for the
            // missing amount and closes the layer. The outer continuation makes the final result
            // false.
            return Coroutines.ContinueWith(Coroutines.ContinueWith(BlockScreen(),
                () =>
                {
                    var config = CurrencyStateService.GetMissingCurrency(storeProduct.Config.Cost);
                    InjectionService.Inject(new OpenOutOfCurrencyPopupCommand(config, null, OutOfCurrencyFunnelSource.OutOfCurrency)).Execute();
                    UnblockScreen();
                }), () => false);
        }

        private IEnumerator BlockScreen()
        {
            // Loads the blocking layer scene additively, on top of the current scene.
            return SceneLoader.Load<BlockingLayerController>(typeof(BlockingLayerRoot), LoadSceneMode.Additive, false);
        }

        private void OnPurchaseComplete(bool success)
        {
            HudViewControllerService.ContinueUpdates();

            // Doobers spawn only on success and only when the HUD has a controller for the
            // category's resource type.
            if (success && HudViewControllerService.HasController(dooberResources[productStoreCategory].ResourceType))
            {
                SpawnDoobers();
            }
        }

        private void SpawnDoobers()
        {
            // The amount is taken from the product's single reward of the mapped reward type; for
            // example, a Coins product uses its Currency reward amount.
            var resource = new DooberResource {
                Type = dooberResources[productStoreCategory].ResourceType,
                Amount = storeProduct.SingleRewardOrDefault(dooberResources[productStoreCategory].RewardType).Amount
            };

            // Doobers start at the screen centre, for example (540, 960) on a 1080×1920 screen.
            // They fly toward the resource, use the constructor's sorting order and block input.
            var dooberFlyConfig = new DooberFlyConfig {
                Direction = DooberFlyDirection.ToResource,
                Resource = resource,
                ScreenPos = new Vector2(Screen.width, Screen.height) * 0.5f,
                SortingOrder = sortingOrder,
                ShowFlourish = true,
                BlockInput = true,
            };

            // The doober command's coroutine is started through StartAndCatch and is not awaited.
            InjectionService.Inject(new ResourceDooberFlyCommand(resource.Type, dooberFlyConfig)).Execute().StartAndCatch();
        }

        private void UnblockScreen()
        {
            // The blocking layer is closed only when its controller is found.
            var blockingLayerController = (BlockingLayerController)SceneLoader.GetLoadedController(typeof(BlockingLayerController));
            if (blockingLayerController != null)
            {
                blockingLayerController.Close();
            }
        }

        private void TrackPurchase()
        {
            var costConfig = storeProduct.Config.Cost;
            // The purchase event records the product id, the lower-cased currency name and the
            // cost amount as qty, with fixed stype and source values.
            var properties = new Dictionary<string, object> {
                { "stype", "store" },
                { "itemid", storeProduct.Config.Id },
                { "currency", costConfig.CurrencyType.ToString().ToLower() },
                { "qty", costConfig.Amount },
                { "source", "iso" },
            };
            TrackingService.Track("purchase", properties);
        }

        private void TrackIncome(RewardController reward)
        {
            // Starts from the reward's own tracking parameters and then overwrites the stype keys
            // and sets package to the product id.
            var properties = reward.DefaultTrackingParameters();
            properties["stype"] = "transaction";
            properties["stype2"] = "product";
            properties["package"] = storeProduct.Config.Id;
            TrackingService.Track("income", properties);
        }

        private class DooberData
        {
            public DooberData(ResourceType resourceType, RewardType rewardType)
            {
                this.ResourceType = resourceType;
                this.RewardType = rewardType;
            }

            public ResourceType ResourceType { get; private set; }
            public RewardType RewardType { get; private set; }
        }
    }
}
