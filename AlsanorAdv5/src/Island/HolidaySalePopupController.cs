/*
 * Runs the holiday sale popup. It looks up the current sale and its store product, builds one
 * reward controller per product reward, then shows a store view and, if the player declines, a nag
 * view that can send them back to the store. Every step is chained as coroutines, and the bool at
 * the end of the store flow is the retry value it passes out. Input is switched off around each
 * transition and switched back on only once a view is ready. Entering the store and buying are
 * both sent to tracking with sale, product, price and time-left parameters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    public class HolidaySalePopupController : PopupSceneController<HolidaySalePopupController, HolidaySalePopupRoot>
    {
        [Inject] public IslandUIController IslandUIController { private get; set; }
        [Inject] public HolidaySalesConfigService HolidaySalesConfigService { private get; set; }
        [Inject] public HolidaySalesStateService HolidaySalesStateService { private get; set; }
        [Inject] public RewardControllerFactory RewardControllerFactory { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public IslandTooltipsController IslandTooltipsController { private get; set; }
        [Inject] public InAppPurchasingService InAppPurchasingService { private get; set; }
        [Inject] public HudController HudController { private get; set; }
        [Inject] public HudViewControllerService HudViewControllerService { private get; set; }

        /// <summary>
        /// Built from SceneRoot.StoreView in InitStoreController; it receives the same sale config,
        /// product and reward list as the nag controller.
        /// </summary>
        private HolidaySaleStoreController holidaySaleStoreController;
        private HolidaySaleNagController holidaySaleNagController;
        /// <summary>
        /// One entry per reward in the store product config, in config order. The same list is
        /// shown in the store and played by the claim sequence after a purchase.
        /// </summary>
        private List<RewardController> rewardControllers;

        private HolidaySaleConfig holidaySaleConfig;
        private StoreProduct storeProduct;

        /// <summary>
        /// These three flags only feed the tracking parameters and the tracking source.
        /// </summary>
        private bool isFirstTimeOpening;
        private bool openedFromButton;
        private bool seenNagScreen;

        /// <summary>
        /// Both flags are captured before the chain starts because tracking reads them later. The
        /// order matters: configs must resolve before InitRewards reads storeProduct, and rewards
        /// must exist before the sub-controllers receive them.
        /// </summary>
        public IEnumerator InitAndAwaitClose(RectTransform origin, bool openedFromButton)
        {
            this.openedFromButton = openedFromButton;
            isFirstTimeOpening = HolidaySalesStateService.IsFirstTimeShowing();

            SetInputActive(false);

            // Set input active and display store after all inits have been called. Otherwise Close event could fire
            // without inits and that would be bad.
            return Init()
                .ContinueWith(() => InitConfigs())
                .ContinueWith(() => InitRewards())
                .ContinueWith(() => InitSubControllers())
                .ContinueWith(() => Display(origin))
                .ContinueWith(() => HudController.Display(HudGroupType.HolidaySale).Await())
                .ContinueWith(() => BeginFlowFromStore());
        }

        protected override void OnCloseAction()
        {
            // Started and not awaited, so the close action returns before the popup has finished
            // hiding.
            HideAndAwait().StartAndCatch();
        }

        public override void Dispose()
        {
            holidaySaleStoreController.SafeDispose();
            
            base.Dispose();
        }

        private IEnumerator<bool> BeginFlowFromStore()
        {
            // Runs on every entry into the store, including a return from the nag screen, where
            // GetTrackingSource then reports "dont_leave".
            TrackOpen();

            return holidaySaleStoreController
                .Display()
                .ContinueWith(() => SetInputActive(true))
                .ContinueWith(() => holidaySaleStoreController.AwaitPurchaseOrClose())
                .ContinueWith(purchaseSuccess => HandleStoreScreenResult(purchaseSuccess))
                .ContinueWith(retry =>
                {
                    // Runs after whichever result branch finishes and before the retry value is
                    // passed on.
                    HudViewControllerService.ContinueUpdates();
                    return retry;
                });
        }

        private void InitConfigs()
        {
            var holidaySale = HolidaySalesConfigService.GetSale(HolidaySalesStateService.GetSaleId(),
                HolidaySalesStateService.GetProductId());

            if (holidaySale.HasValue)
            {
                var holidaySaleValue = holidaySale.Value;
                var storeProduct = InAppPurchasingService.GetStoreProduct(holidaySaleValue.ProductId);

                // Both fields are assigned only when the sale and its product both resolve.
                // Otherwise they keep whatever they held, and the later steps read them as they
                // are.
                if (storeProduct.HasValue)
                {
                    this.holidaySaleConfig = holidaySaleValue;
                    this.storeProduct = storeProduct.Value;
                }
            }
        }

        private void InitRewards()
        {
            rewardControllers = new List<RewardController>();

            foreach (var rewardConfig in storeProduct.Config.Rewards)
            {
                rewardControllers.Add(RewardControllerFactory.Create(rewardConfig));
            }
        }

        private void InitSubControllers()
        {
            InitStoreController();
            InitNagController();
        }

        private void InitStoreController()
        {
            holidaySaleStoreController = InjectionService.Inject(new HolidaySaleStoreController(SceneRoot.StoreView));
            holidaySaleStoreController.Init(holidaySaleConfig, storeProduct, rewardControllers);
        }

        private void InitNagController()
        {
            // The highlighted reward is matched to its controller by config equality.
            // FirstOrDefault gives null if no controller's config matches.
            var rewardToHighlightConfig = storeProduct.Config.GetRewardToHighlight();
            var rewardToHighlightController =
                rewardControllers.FirstOrDefault(c => c.Config == rewardToHighlightConfig);

            holidaySaleNagController = InjectionService.Inject(new HolidaySaleNagController(SceneRoot.NagView));
            holidaySaleNagController.Init(holidaySaleConfig, storeProduct, rewardToHighlightController);
        }

        private IEnumerator<bool> HandleStoreScreenResult(bool purchaseSuccess)
        {
            if (purchaseSuccess)
            {
                // The rewards start from the screen centre, for example (960, 540) on a 1920x1080
                // screen.
                var dooberScreenPosition = new Vector2(Screen.width, Screen.height) * 0.5f;

                TrackBuy();

                // The popup is fully hidden before the reward claim sequence runs. That sequence
                // still receives the canvas sorting order captured when the lambda runs.
                return Coroutines.Empty()
                    .ContinueWith(() => SetInputActive(false))
                    .ContinueWith(() => IslandUIController.RefreshButton<HolidaySaleButtonViewController>())
                    .ContinueWith(() => HideAndAwait()) // Wait for sale popup to close...
                    .ContinueWith(() => InjectionService.Inject(new ShowRewardClaimedSequenceCommand(
                        rewardControllers, dooberScreenPosition, SceneRoot.Canvas.sortingOrder)).Execute())
                    .ContinueWith(() => this.IslandTooltipsController.Display())
                    .ContinueWith(() => Coroutines.Yield(false)); // Play all rewards, then return false, meaning don't retry
            }
            else
            {
                // player decided to not buy, stay on island and hide store screen
                return Coroutines.Empty()
                    .ContinueWith(() => SetInputActive(false))
                    .ContinueWith(() => holidaySaleStoreController.Hide())
                    .ContinueWith(() => DisplayNagScreen()) // Show nag screen
                    .ContinueWith(() => SetInputActive(true))
                    .ContinueWith(() => AwaitNagScreenResult())
                    .ContinueWith(showOfferAgain => HandleNagScreenResult(showOfferAgain));
            }
        }

        /// <summary>
        /// Restores the island HUD and disposes the sub-controllers before taking the base hide
        /// enumerator. Tooltips are hidden before the caller iterates that enumerator.
        /// </summary>
        protected override IEnumerator HideAndAwait()
        {
            HudController.Display(HudGroupType.Island);
            Dispose();
            var popupHideAndAwaitIEnumerator = base.HideAndAwait();
            this.IslandTooltipsController.Hide();

            return popupHideAndAwaitIEnumerator;
        }

        private IEnumerator<bool> HandleNagScreenResult(bool showOfferAgain)
        {
            // Input is off while the nag view hides, and in the decline branch it is never
            // switched back on before the popup closes.
            return Coroutines.Empty().ContinueWith(() => SetInputActive(false))
                .ContinueWith(() => holidaySaleNagController.Hide()) // Hide nag screen
                .ContinueWith(() =>
                {
                    if (!showOfferAgain)
                    {
                        // Player decided to not buy, close popup and stay on island
                        return Coroutines.Empty()
                            .ContinueWith(() =>
                            {
                                // The sale is marked shown inside the save call, and then the
                                // island button is refreshed to reflect the new state.
                                GameStateService.Save(() => HolidaySalesStateService.SetSaleShown());
                                IslandUIController.RefreshButton<HolidaySaleButtonViewController>();
                            })
                            .ContinueWith(() => HideAndAwait())
                            .ContinueWith(() => this.IslandTooltipsController.Display())
                            .ContinueWith(() => Coroutines.Yield(false)); // Don't show the store again.
                    }
                    else
                    {
                        // Player decided to show and purchase the offer again, go back to the store
                        return BeginFlowFromStore();
                    }
                });
        }

        private IEnumerator DisplayNagScreen()
        {
            // Set before the nag view displays, so any later TrackOpen reports the "dont_leave"
            // source.
            seenNagScreen = true;
            return holidaySaleNagController.Display();
        }

        private IEnumerator<bool> AwaitNagScreenResult()
        {
            // The nag controller's bool result becomes showOfferAgain in HandleNagScreenResult.
            return holidaySaleNagController.AwaitClose();
        }

        private void SetInputActive(bool active)
        {
            var canvasGroup = SceneRoot.RootCanvasGroup;
            // Only interactable is toggled, and the canvas group's other properties are left as
            // they are.
            canvasGroup.interactable = active;
        }

        private void TrackOpen()
        {
            // GetTrackingParameters returns a new dictionary each time, so adding "step" cannot
            // collide with an earlier call.
            var parameters = GetTrackingParameters();
            parameters.Add("step", "open");
            TrackingService.Track("pay_funnel", parameters);
        }

        private void TrackBuy()
        {
            var parameters = GetTrackingParameters();
            parameters.Add("step", "buy_product");
            TrackingService.Track("pay_funnel", parameters);
        }

        private Dictionary<string, object> GetTrackingParameters()
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("stype", holidaySaleConfig.Id);
            parameters.Add("source", GetTrackingSource());
            parameters.Add("item", storeProduct.Config.Id);
            parameters.Add("price_usd", storeProduct.Config.USDPrice);
            // The cast truncates the seconds, so 90.7 seconds left is reported as 90.
            parameters.Add("time_l", (int) HolidaySalesStateService.GetTimeLeft().TotalSeconds);
            parameters.Add("e1", isFirstTimeOpening);
            return parameters;
        }

        private string GetTrackingSource()
        {
            // The nag flag takes precedence: after the nag screen the source is "dont_leave" even
            // if the popup was opened from the map button.
            return seenNagScreen ? "dont_leave" : openedFromButton ? "map" : "popup";
        }
    }

    /// <summary>
    /// Scene-side counterpart of the controller. Its two views are handed to the store and nag
    /// sub-controllers.
    /// </summary>
    public class HolidaySalePopupRoot : PopupSceneRoot<HolidaySalePopupRoot, HolidaySalePopupController>
    {
        public HolidaySaleStoreView StoreView;
        public HolidaySaleNagView NagView;
    }
}
