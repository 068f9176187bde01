/*
 * Buys a store product through in-app purchasing to cover a currency shortfall. Execute loads a
 * blocking layer additively, runs the store purchase, then passes the success flag to
 * OnPurchaseComplete. The blocking layer is removed in both outcomes. On success, the previous HUD
 * is shown and doobers fly the purchased amount from the screen centre while HUD updates stay
 * paused. On failure, only the previous HUD is restored.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.OutOfCurrency
{
    public class BuyMissingCurrencyCommand : ICommandAsync
    {
        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public InAppPurchasingService InAppPurchasingService { private get; set; }
        [Inject] public HudViewControllerService HudViewControllerService { private get; set; }
        [Inject] public HudController HudController { private get; set; }

        private readonly CostConfig missingCurrency;
        private readonly StoreProduct storeProduct;
        private readonly int sortingOrder;

        public BuyMissingCurrencyCommand(CostConfig missingCurrency, StoreProduct storeProduct, int sortingOrder)
        {
            this.missingCurrency = missingCurrency;
            this.storeProduct = storeProduct;
            this.sortingOrder = sortingOrder;
        }

        public IEnumerator Execute()
        {
            return BlockScreen()
                .ContinueWith(() => InAppPurchasingService.BuyStoreProduct(storeProduct))
                .OnComplete(success => OnPurchaseComplete(storeProduct, success));
        }

        /// <summary>
        /// Receives the same product as the field, passed through from the completion callback.
        /// </summary>
        private void OnPurchaseComplete(StoreProduct storeProduct, bool success)
        {
           // Runs before the success check, so a failed or cancelled purchase never leaves input
           // blocked.
           UnblockScreen();

            if (success)
            {
                // Paused so the HUD total does not change before the doobers arrive; updates
                // resume after the fly command in the detached coroutine below.
                HudViewControllerService.PreventUpdates();

                var resource = missingCurrency.ToDooberResource();
                // The amount flown is the product's reward in the shortfall's currency, so a
                // shortfall of 30 covered by a 100-unit pack animates 100.
                resource.Amount = storeProduct.SingleRewardOrDefault(missingCurrency.CurrencyType).Amount;
                // Starting at half the screen size puts the doobers at the centre, for example
                // (540, 960) on a 1080 by 1920 screen.
                var config = new DooberFlyConfig
                {
                    Direction = DooberFlyDirection.ToResource,
                    Resource = resource,
                    ScreenPos = new Vector2(Screen.width, Screen.height) * 0.5f,
                    SortingOrder = sortingOrder,
                    ShowFlourish = true,
                    BlockInput = true
                };

                ((IEnumerator) Coroutines.Coroutines.Yield(HudController.DisplayPrevious()))
                    .ContinueWith(() => InjectionService.Inject(new ResourceDooberFlyCommand(resource.Type, config))
                        .Execute())
                    .ContinueWith(() => { HudViewControllerService.ContinueUpdates(); })
                    .StartAndCatch();
            }
            else
            {
                HudController.DisplayPrevious();
            }
        }

        private IEnumerator BlockScreen()
        {
            return SceneLoader.Load<BlockingLayerController>(typeof(BlockingLayerRoot),
                LoadSceneMode.Additive,
                false);
        }

        private void UnblockScreen()
        {
            // With no blocking layer loaded there is nothing to close, and the method does
            // nothing.
            var controller = (BlockingLayerController) SceneLoader.GetLoadedController(typeof(BlockingLayerController));
            if (controller != null)
            {
                controller.Close();
            }
        }
    }
}
