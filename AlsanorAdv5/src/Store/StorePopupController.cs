/*
 * Opens the store in a loading state: the HUD switches to the store group, a spinner shows, and
 * the list and tabs are set up. It then waits for the purchasing service before filling the list
 * for the requested category and only afterwards adds listeners. The tabs dictionary is shared by
 * InitTabs, SelectCategory, AddListeners and RemoveListeners. The isBuying flag ties BuyProduct to
 * OnCloseAction: while a purchase runs, a second purchase and closing are both refused. A money
 * purchase puts a blocking layer over the screen for its duration, then either flies the currency
 * reward to the HUD or opens the purchase-failed popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.PurchaseFailed;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.Store
{
    /// <summary>
    /// The store: a tab per category (coins, diamonds, star boxes) and a card per product of the
    /// selected one. Products that cost diamonds are bought in game (BuyStoreProductWithDiamondsCommand,
    /// which opens the out-of-currency popup when diamonds are short); the others are paid with
    /// money through the purchasing service, whose receipt validation decides, and a refused payment
    /// shows the purchase-failed popup on top of the store.
    /// </summary>
    public class StorePopupController : PopupSceneController<StorePopupController, StorePopupRoot>
    {
        /// <summary>
        /// Hashed once and shared; SelectCategory sets this animator bool on every tab.
        /// </summary>
        private static readonly int ExpandedParameter = Animator.StringToHash("Expanded");

        [Inject]
        public InAppPurchasingService InAppPurchasingService { private get; set; }

        [Inject]
        public HudController HudController { private get; set; }

        [Inject]
        public HudViewControllerService HudViewControllerService { private get; set; }

        /// <summary>
        /// Filled by InitTabs with exactly three entries: coins, diamonds and star box.
        /// </summary>
        private readonly Dictionary<StoreCategory, TabView> tabs = new Dictionary<StoreCategory, TabView>();
        private StoreListController listController;
        private StorePopupSource source;
        /// <summary>
        /// The HUD group active before the store replaced it; OnCloseAction restores it.
        /// </summary>
        private HudGroupType previousHud;
        /// <summary>
        /// True from the start of BuyProduct until its purchase finishes or throws.
        /// </summary>
        private bool isBuying;

        /// <summary>
        /// The category last passed to SelectCategory.
        /// </summary>
        public StoreCategory Category { get; private set; }

        public IEnumerator Init(StoreCategory category, StorePopupSource source)
        {
            // Must be set before TrackOpen below, which reads it.
            this.source = source;
            // Captured before the store HUD replaces it, otherwise the store group itself would be
            // restored on close.
            previousHud = HudController.CurrentHudType();
            HudController.Display(HudGroupType.Store);
            SceneRoot.SpinnerText.text = LocalisationService.GetText("popup.store.loading");
            SceneRoot.StoreUnavailableText.text = LocalisationService.GetText("popup.store.unavailable");
            SceneRoot.Spinner.SetActive(true);
            SceneRoot.StoreListView.gameObject.SetActive(false);
            SceneRoot.StoreUnavailableText.gameObject.SetActive(false);

            // Injected first so the list controller's [Inject] properties are set before InitOnce
            // uses them.
            listController = InjectionService.Inject(new StoreListController());
            listController.InitOnce(SceneRoot.StoreListView);
            // The tabs must exist before SelectCategory and AddListeners, which both iterate them.
            InitTabs();
            TrackOpen();

            // The list is filled once the store has answered, so the prices are known.
            return base.Init()
                .ContinueWith(() => Display(null))
                .ContinueWith(() => InAppPurchasingService.AwaitServiceInitialized())
                .ContinueWith(() =>
                {
                    SceneRoot.Spinner.SetActive(false);
                    SceneRoot.StoreListView.gameObject.SetActive(true);
                    SelectCategory(category);
                })
                .ContinueWith(AddListeners);
        }

        /// <summary>
        /// Shows the products of the category; with no store (or no product) the unavailable text.
        /// </summary>
        public void SelectCategory(StoreCategory category)
        {
            Category = category;
            foreach (var tab in tabs)
            {
                // Exactly one tab gets Expanded true, the selected one; all others get false.
                tab.Value.Animator.SetBool(ExpandedParameter, tab.Key == category);
            }

            // An uninitialised service gives an empty list, which leaves the unavailable text
            // shown below.
            var products = InAppPurchasingService.IsInitialised()
                ? InAppPurchasingService.GetActiveProducts(category)
                : new List<StoreProduct>();
            // Only the final card is flagged as last. With 3 products the indices are 0, 1 and 2,
            // and only index 2 equals Count - 1.
            var data = products.Select((product, index) => new StorePopupData(index, product, category, index == products.Count - 1)).ToList();
            listController.UpdateData(data);
            SceneRoot.StoreUnavailableText.gameObject.SetActive(data.Count == 0);
        }

        /// <summary>
        /// Buys the product of a card: with diamonds when it costs diamonds, else with money. One
        /// purchase at a time.
        /// </summary>
        public void BuyProduct(StoreProduct product)
        {
            // Taps during a running purchase are dropped, not queued.
            if (isBuying)
            {
                return;
            }

            isBuying = true;
            // The diamonds command receives the popup's sorting order, presumably so it can draw
            // above the store.
            var purchase = product.DoesCostDiamonds()
                ? InjectionService.Inject(new BuyStoreProductWithDiamondsCommand(product, SortingOrder)).Execute()
                : BuyWithMoney(product);
            // The flag is cleared on both success and exception, so a failed purchase does not
            // leave the store unable to buy or close.
            purchase.ContinueWith(() => { isBuying = false; })
                .Catch((Exception e) => { isBuying = false; })
                .StartAndCatch();
        }

        /// <summary>
        /// Opens the contents of the star box card at cardIndex: the first is the star box, the
        /// others mastery boxes.
        /// </summary>
        public void OpenBoxInfo(int cardIndex, RectTransform origin)
        {
            if (cardIndex == 0)
            {
                PopupLoader.Load<StoreStarBoxInfoPopupRoot, StoreStarBoxInfoPopupController>(controller => controller.Init(origin))
                    .StartAndCatch();
            }
            else
            {
                PopupLoader.Load<StoreMasteryBoxInfoPopupRoot, StoreMasteryBoxInfoPopupController>(controller => controller.Init(origin))
                    .StartAndCatch();
            }
        }

        public override void Dispose()
        {
            listController.SafeDispose();
            base.Dispose();
        }

        protected override void AddListeners()
        {
            // The close button goes through the base overload; only the tab buttons are wired
            // here.
            AddListeners(SceneRoot.CloseButton);
            foreach (var tab in tabs)
            {
                // Copied to a local so each listener selects its own tab's category.
                var category = tab.Key;
                tab.Value.Button.onClick.AddListener(() => SelectCategory(category));
            }

            base.AddListeners();
        }

        protected override void RemoveListeners()
        {
            foreach (var tab in tabs.Values)
            {
                // RemoveAllListeners clears every listener on these buttons, not only the ones
                // AddListeners added.
                tab.Button.onClick.RemoveAllListeners();
            }

            base.RemoveListeners();
        }

        protected override void OnCloseAction()
        {
            // Closing is refused while a purchase runs, so its completion still has a popup to
            // return to.
            if (isBuying)
            {
                return;
            }

            // A previous group of None is shown as Undefined; any other group is restored as it
            // was.
            HudController.Display(previousHud == HudGroupType.None ? HudGroupType.Undefined : previousHud);
            Hide();
        }

        private int SortingOrder
        {
            // 0 when the root has no canvas.
            get { return SceneRoot.Canvas != null ? SceneRoot.Canvas.sortingOrder : 0; }
        }

        private void InitTabs()
        {
            // Cleared first so a repeated Init rebuilds the map instead of relying on old entries.
            tabs.Clear();
            tabs[StoreCategory.Coins] = SceneRoot.CoinsTab;
            tabs[StoreCategory.Diamonds] = SceneRoot.DiamondsTab;
            tabs[StoreCategory.Starbox] = SceneRoot.StarboxTab;
        }

        private IEnumerator BuyWithMoney(StoreProduct product)
        {
            // The blocking layer is loaded additively before payment starts. When the result
            // arrives it is looked up and closed, whether or not the payment succeeded.
            return SceneLoader.Load<BlockingLayerController>(typeof(BlockingLayerRoot), LoadSceneMode.Additive, false)
                .ContinueWith(() => InAppPurchasingService.BuyStoreProduct(product))
                .ContinueWith(paid =>
                {
                    var blockingLayer = SceneLoader.GetLoadedController<BlockingLayerController>();
                    if (blockingLayer != null)
                    {
                        blockingLayer.Close();
                    }

                    // paid is the purchasing service's verdict: true flies the rewards, false
                    // opens the purchase-failed popup.
                    return paid ? FlyRewards(product) : InjectionService.Inject(new OpenPurchaseFailedPopupCommand()).Execute();
                });
        }

        /// <summary>
        /// The validated purchase has granted its rewards; a currency reward flies to its HUD
        /// counter.
        /// </summary>
        private IEnumerator FlyRewards(StoreProduct product)
        {
            // Only a single currency reward flies. Otherwise, such as for a star box or mixed
            // rewards, every HUD counter is refreshed at once.
            var reward = product.SingleRewardOrDefault(RewardType.Currency);
            if (reward == null)
            {
                HudViewControllerService.UpdateAllResources(true);
                return Coroutines.Coroutines.Empty();
            }

            var resource = new DooberResource { Type = reward.GetCurrencyType().ToResourceType(), Amount = reward.Amount };
            // No HUD counter for this currency means there is nothing to fly to, so nothing
            // happens.
            if (!HudViewControllerService.HasController(resource.Type))
            {
                return Coroutines.Coroutines.Empty();
            }

            // Starts at the screen centre. A 1080x1920 screen gives (540, 960), and BlockInput
            // keeps taps off while the reward flies.
            var config = new DooberFlyConfig
            {
                Direction = DooberFlyDirection.ToResource,
                Resource = resource,
                ScreenPos = new Vector2(Screen.width, Screen.height) * 0.5f,
                SortingOrder = SortingOrder,
                ShowFlourish = true,
                BlockInput = true,
            };
            return InjectionService.Inject(new ResourceDooberFlyCommand(resource.Type, config)).Execute();
        }

        private void TrackOpen()
        {
            // The source is converted twice, to a store tab source and then to a pay-funnel
            // source, before being sent.
            var properties = new Dictionary<string, object>
            {
                {"flow", "store"},
                {"step", "open"},
                {"source", source.ToStoreTabSource().ToPayFunnelSource()},
            };
            TrackingService.Track("pay_funnel", properties);
        }
    }
}
