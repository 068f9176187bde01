/*
 * Shows a popup for a life-cycle sale package. Init stores the sale state, fills the title,
 * description and countdown texts, and hides the HUD. It then runs base init, display and the
 * close-button listener setup, waits a quarter second, and waits for the purchasing service to
 * initialise. If the store is unavailable, or the reward sprites fail to preload, the animator
 * gets the store-not-available trigger. Otherwise the cards are bound to offers, and after another
 * short delay the sale HUD group is shown and the default or alert trigger fires. The delayed
 * display future and the countdown controller belong to this class and are disposed on close and
 * dispose.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;
using TMPro;

namespace Alsanor.Adv5.LifeCycleSales
{
    public class LifeCycleSalesPopupController
            : PopupSceneController<LifeCycleSalesPopupController, LifeCycleSalesPopupRoot>
    {
        private readonly NLog.Log Log = NLog.Log.Logger<LifeCycleSalesPopupController>();

        /// <summary>
        /// Trigger names are hashed once. The strings must match trigger parameters on
        /// PopupAnimator.
        /// </summary>
        private static readonly int DisplayDefaultTrigger = Animator.StringToHash("display_default");
        private static readonly int DisplayAlertTrigger = Animator.StringToHash("display_alert");
        private static readonly int StoreNotAvailableTrigger = Animator.StringToHash("store_not_available");

        [Inject]
        public LifeCycleOffersConfigService LifeCycleOffersConfigService { private get; set; }

        [Inject]
        public LifeCycleSaleStateService LifeCycleSaleStateService { private get; set; }

        [Inject]
        public InAppPurchasingService InAppPurchasingService { private get; set; }

        [Inject]
        public HudController HudController { private get; set; }

        [Inject]
        public RewardControllerFactory RewardControllerFactory { private get; set; }

        /// <summary>
        /// Set first in Init, because InitText, InitTimerText, InitCards and PreloadRewards all
        /// read its package config, end time or id.
        /// </summary>
        private LifeCycleSaleState state;

        /// <summary>
        /// Holds the delayed HUD and animator chain started by DisplayPopup. Disposing it on close
        /// stops a pending HUD switch or trigger from firing after the popup starts hiding.
        /// </summary>
        private Future<object> openCardsFuture;
        private TimerCountdownController timerController;

        public IEnumerator Init(LifeCycleSaleState state)
        {
            // This must precede InitText, which builds localisation keys and the timer from this
            // state.
            this.state = state;
            InitText();
            InjectionService
                .Inject(new HideHudCommand())
                .Execute();
            IEnumerator init = base.Init()
                .ContinueWith(() => Display())
                .ContinueWith(() => AddListeners(SceneRoot.CloseButton));
            // The quarter-second wait runs after the popup is displayed. The service's boolean
            // result then picks the branch: false goes straight to the unavailable trigger, and
            // true preloads rewards first.
            return init.ContinueWith(() => AwaitConstants.WaitQuaterSecond)
                .ContinueWith(() => InAppPurchasingService.AwaitServiceInitialized())
                .ContinueWith(isStoreAvailable => !isStoreAvailable ? DisplayStoreUnavailable() : ContinueLoading());
        }

        /// <summary>
        /// Stops the delayed display chain and the countdown before the base class tears down the
        /// scene.
        /// </summary>
        public override void Dispose()
        {
            openCardsFuture.SafeDispose();
            timerController.SafeDispose();
            base.Dispose();
        }

        public void Close()
        {
            OnCloseAction();
        }

        private IEnumerator ContinueLoading()
        {
            return PreloadRewards()
                .ContinueWith(areRewardsDownloaded => !areRewardsDownloaded
                    ? DisplayStoreUnavailable()
                    : DisplayPopup());
        }

        private IEnumerator DisplayStoreUnavailable()
        {
            SceneRoot.PopupAnimator.SetTrigger(StoreNotAvailableTrigger);
            return Coroutines.Coroutines.Empty();
        }

        /// <summary>
        /// Cancels any pending card display, restores the island HUD group, and starts the hide
        /// routine without waiting for it.
        /// </summary>
        protected override void OnCloseAction()
        {
            openCardsFuture.SafeDispose();
            HudController.Display(HudGroupType.Island);
            HideAndAwait().StartAndCatch();
        }

        private void InitText()
        {
            // The key is the package prefix plus ".title". For example, the prefix "lco.pack"
            // gives "lco.pack.title". When that key is missing, a warning is logged and the
            // generic title is used instead.
            string title = $"{state.PackageConfig.LocalisationKeyPrefix}.title";
            if (LocalisationService.HasText(title))
            {
                SceneRoot.TitleText.text = LocalisationService.GetText(title);
            }
            else
            {
                Log.Warn("No localisation found for: {0}", title);
                SceneRoot.TitleText.text = LocalisationService.GetText("lco.package.generic.title");
            }

            string desc = $"{state.PackageConfig.LocalisationKeyPrefix}.desc";
            if (LocalisationService.HasText(desc))
            {
                SceneRoot.DescriptionText.text = LocalisationService.GetText(desc);
            }
            else
            {
                Log.Warn("No localisation found for: {0}", desc);
                SceneRoot.DescriptionText.text = LocalisationService.GetText("lco.package.generic.desc");
            }

            SceneRoot.SpinnerText.text = LocalisationService.GetText("popup.store.connecting");
            SceneRoot.StoreUnavailableText.text = LocalisationService.GetText("popup.coins.store_unavailable.body");
            SceneRoot.StoreUnavailableText.gameObject.SetActive(false);

            // The countdown is created during text setup, so it is already running while the store
            // connection is awaited.
            InitTimerText();
        }

        private void InitTimerText()
        {
            // Drops any earlier countdown, so repeated calls never leave two controllers writing
            // to the same texts.
            timerController.SafeDispose();
            // One countdown drives both the plain and the glow time text until state.EndTime.
            timerController = InjectionService.Inject(new TimerCountdownController(new List<TextMeshProUGUI>
                {
                    SceneRoot.TimeLeftText,
                    SceneRoot.TimeLeftGlowText
                },
                state.EndTime,
                "popup.lco.timer_complete",
                "popup.lco.time_left"));
            timerController.Init();
        }

        private IEnumerator DisplayPopup()
        {
            InitCards();
            // The cards are bound at once, but the HUD switch and animator trigger wait a quarter
            // second. Because this method returns an empty routine immediately, Init finishes
            // without waiting for that chain.
            openCardsFuture = Coroutines.Coroutines.Yield(AwaitConstants.WaitQuaterSecond)
                .ContinueWith(() => HudController.Display(HudGroupType.LifeCycleSale))
                .ContinueWith(() =>
                {
                    // Reads the current sale from the state service rather than this.state, and
                    // calls .Value on it. The alert trigger is chosen when the sale is ending soon
                    // according to the Scheduler.
                    bool sale = LifeCycleSaleStateService.CurrentSale.Value.IsSaleEndingSoon(Scheduler);
                    SceneRoot.PopupAnimator.SetTrigger(!sale ? DisplayDefaultTrigger : DisplayAlertTrigger);
                })
                .StartAndCatch();

            return Coroutines.Coroutines.Empty();
        }

        private void InitCards()
        {
            // Binding happens only when the offer count equals the card count. A mismatch leaves
            // every card unbound, with no log.
            if (state.PackageConfig.Offers.Length == SceneRoot.Cards.Length)
            {
                for (int i = 0; i < SceneRoot.Cards.Length; i++)
                {
                    string offerId = state.PackageConfig.Offers[i];
                    LifeCycleOffersConfig offerConfig = LifeCycleOffersConfigService.GetConfig(offerId);
                    OptionalResult<StoreProduct> storeProduct = GetStoreProduct(offerConfig);

                    // A card is bound when an active sales product matches the offer or its cost
                    // uses a real currency. For example, an offer with no product and
                    // CurrencyType.None is only logged, and its card stays uninitialised.
                    if (storeProduct.HasValue || offerConfig.Cost.CurrencyType != CurrencyType.None)
                    {
                        LifeCycleOfferCardView view = SceneRoot.Cards[i];
                        LifeCycleOfferCardViewController controller = InjectionService.Inject(new LifeCycleOfferCardViewController());
                        controller.Init(view,
                            state,
                            offerConfig,
                            storeProduct);
                    }
                    else
                    {
                        Log.Warn("attempting to show misconfigured LCO {0}", offerId);
                    }
                }
            }
        }

        private OptionalResult<StoreProduct> GetStoreProduct(LifeCycleOffersConfig offerConfig)
        {
            List<StoreProduct> activeSales = InAppPurchasingService.GetActiveProducts(StoreCategory.Sales);
            // Matches on ProductId among active Sales-category products. The first match, or null
            // when none exists, is wrapped by Create into the result that InitCards checks with
            // HasValue.
            return activeSales.FirstOrDefault(product => product.Config.Id == offerConfig.ProductId)
                .Create();
        }

        /// <summary>
        /// Loads the pile sprite of the first reward of each offer; offers with no rewards are
        /// skipped. Yields true when all loads finish and false if any throws, and ContinueLoading
        /// maps false to the unavailable screen.
        /// </summary>
        private IEnumerator<bool> PreloadRewards()
        {
            // The query is lazy, so config lookups and reward controller creation happen only when
            // StartAllAndAwait enumerates it.
            IEnumerable<RewardController> rewardControllers = state.PackageConfig.Offers.Select(id => LifeCycleOffersConfigService.GetConfig(id))
                .Select(offerConfig => offerConfig.Rewards.FirstOrDefault())
                .Where(reward => reward != null)
                .Select(reward => RewardControllerFactory.Create(reward));

            return rewardControllers.StartAllAndAwait(reward => reward.GetPileSprite())
                .ContinueWith(() => Coroutines.Coroutines.Yield(true))
                .Catch(ex =>
                {
                    Log.Warn("Error while downloading LCO rewards for: {0}", state.PackageId);
                    return Coroutines.Coroutines.Yield(false);
                });
        }
    }
}
