/*
 * Drives a shrub shop panel that slides in over a friend's island, with a Shop tab and a Loyalty
 * Card tab. Init builds the tabs, the loyalty card and the HUD, and loads the shrub configs
 * visible in the shop. Display then picks one of three panel states: shop, out of shrubs, or
 * already gifted. It slides the panel in while pushing the island's shop button aside, and only
 * after the animation wires up the close button, back button and tab selection. Close reverses
 * this: it restores the island button and deactivates the panel once SlideOut ends. Input is
 * disabled through EventSystemService while each slide runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Adv5.ShrubLoyalty;
using Alsanor.Coroutines;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    /// <summary>
    /// Also receives the platform back button through IBackButtonHandler, but OnBackButton acts
    /// only while listeners are attached.
    /// </summary>
    public class ShrubShopV2Controller : SceneController<ShrubShopV2Controller, ShrubShopV2Root>, IBackButtonHandler
    {
        /// <summary>
        /// Durations are in seconds, and the slide-in runs slightly longer than the slide-out.
        /// </summary>
        private const float SlideInAnimationDuration = 0.4f;
        private const float SlideOutAnimationDuration = 0.3f;

        /// <summary>
        /// Filled only by LoadShrubsConfigs in Init, not by Display, yet the scroll list is rebuilt
        /// from it each time the shop state is shown.
        /// </summary>
        private List<IsoItemConfig> shrubItemsData;
        /// <summary>
        /// Captured at Display and used as the lower bound for the island shop button's x while the
        /// panel slides.
        /// </summary>
        private Vector3 shopButtonPosition;
        /// <summary>
        /// True only between AddListeners and RemoveListeners, so a back press during the slide-in
        /// is ignored and a second press cannot start another Close.
        /// </summary>
        private bool isBackButtonActive;
        private static readonly string IslandButtonFadeinAnimationState = "island_button_fadein";

        private TabsController<ShrubShopCategory> tabsController;
        private Future switchCategoryFuture;
        private LoyaltyCardController loyaltyCardController;

        #region Dependencies

        [Inject]
        public HudController HudController { private get; set; }

        [Inject]
        public GridMap GridMap { private get; set; }

        [Inject]
        public IsoItemConfigService IsoItemConfigService { private get; set; }

        [Inject]
        public FriendsIslandUIController FriendsIslandUIController { private get; set; }

        [Inject]
        public EventSystemService EventSystemService { private get; set; }

        [Inject]
        public IslandIsometryController IslandIsometryController { private get; set; }

        [Inject]
        public VisitFriendsStateService VisitFriendsStateService { private get; set; }

        [Inject]
        public SocialFriendsService SocialFriendsService { private get; set; }

        [Inject]
        public IsoItemSpriteRegistry IsoItemSpriteRegistry { private get; set; }

        [Inject]
        public IsoItemInteractionService IsoItemInteractionService { private get; set; }

        [Inject]
        public VisitFriendsConfigService VisitFriendsConfigService { private get; set; }
        
        [Inject]
        public IGameStateService GameStateService { private get; set; }

        #endregion

        /// <summary>
        /// InitTabs can run first because its SwitchCategory(Shop) call never touches
        /// loyaltyCardController; InitLoyaltyCard must still finish before the LoyaltyCard tab can
        /// be selected.
        /// </summary>
        public override IEnumerator Init()
        {
            InitTabs();
            InitLoyaltyCard();
            InitHud();
            LoadShrubsConfigs();
            
            // Records the free grid space, which later decides whether the buy buttons are
            // enabled.
            ErrorAnalyticsService.AddBreadcrumb($"friends island free space: {GridMap.TotalFreeSpace}");
            return base.Init();
        }

        /// <summary>
        /// Returns a coroutine that the caller must run. The panel is first parked off-screen at
        /// anchor x = -width with a transparent close button, so SlideIn animates both from there
        /// to anchor x 0 and full opacity.
        /// </summary>
        public IEnumerator Display()
        {
            AudioService.PlaySFX(AudioId.iso_ui_popup_open);
            // Input stays off until the slide-in finishes and is re-enabled in the first
            // continuation below.
            EventSystemService.DisableEventSystem();
            // The HUD is reset on every open, not only in Init.
            InitHud();
            SceneRoot.gameObject.SetActive(true);

            shopButtonPosition = FriendsIslandUIController.SceneRoot.ShrubShopButtonRect.position;
            SceneRoot.CloseButtonCanvasGroup.alpha = 0f;
            SceneRoot.ShopPanel.SetAnchorX(-SceneRoot.ShopPanel.rect.width);
            // Turned off so the button's own animation does not compete with the position that
            // SlideIn sets every frame.
            FriendsIslandUIController.SceneRoot.ShrubShopButtonAnimator.enabled = false;

            // Opening the shop marks both shop tooltips as seen.
            UpdateTooltipFlags();

            // Chooses the panel's content before the panel becomes visible.
            InitPopupState();

            // Nested continuations run in order: SlideIn, then hide the island button, snap to the
            // Shop tab and re-enable input, and only then attach listeners. This keeps close, back
            // and tab clicks from acting mid-animation.
            return Coroutines.ContinueWith(
                        Coroutines.ContinueWith(SlideIn(),
                            () =>
                            {
                                FriendsIslandUIController.SceneRoot.ShrubShopButtonRect.gameObject.SetActive(false);
                                // Every open starts on the Shop tab, whichever tab was last shown.
                                tabsController.SetCategoryImmediate(ShrubShopCategory.Shop);
                                EventSystemService.EnableEventSystem();
                            }),
                        () =>
                        {
                            AddListeners();
                        });
        }

        /// <summary>
        /// The flag updates are passed as the callback to GameStateService.Save, so they are
        /// applied as part of that save.
        /// </summary>
        private void UpdateTooltipFlags()
        {
            GameStateService.Save(() =>
            {
                VisitFriendsStateService.SetNewShrubInShopTooltipSeen();
                VisitFriendsStateService.SetShrubShopReplenishedTooltipSeen();
            });
        }

        /// <summary>
        /// Stays true from Display until the slide-out completes, so it is still true during the
        /// close animation.
        /// </summary>
        public bool IsOpen()
        {
            return SceneRoot.gameObject.activeInHierarchy;
        }

        public void OnBackButton()
        {
            if (isBackButtonActive)
            {
                Close();
            }
        }

        /// <summary>
        /// Clears the back flag before the base removes listeners, so a back press arriving after
        /// Close has begun does nothing.
        /// </summary>
        protected override void RemoveListeners()
        {
            isBackButtonActive = false;
            base.RemoveListeners();
        }

        /// <summary>
        /// Reached from the close button, the back button and a shrub purchase. It hides the HUD,
        /// blocks input, detaches listeners, and restores the island button to visible, clickable
        /// and scale 1. It then slides out and deactivates the panel.
        /// </summary>
        private void Close()
        {
            HudController.Hide(true);

            EventSystemService.DisableEventSystem();
            AudioService.PlaySFX(AudioId.iso_ui_popup_close);
            RemoveListeners();

            FriendsIslandUIController.SceneRoot.ShrubShopButtonRect.gameObject.SetActive(true);
            FriendsIslandUIController.SceneRoot.ShrubShopCanvasGroup.blocksRaycasts = true;
            FriendsIslandUIController.SceneRoot.ShrubShopCanvasGroup.interactable = true;
            FriendsIslandUIController.SceneRoot.ShrubShopButtonRect.localScale = Vector3.one;

            // Started here and not returned, so Close does not wait: input returns and the panel
            // is deactivated only after the slide-out ends.
            Coroutines.ContinueWith(SlideOut(),
                    () =>
                    {
                        EventSystemService.EnableEventSystem();
                        SceneRoot.gameObject.SetActive(false);
                    })
                .StartAndCatch();
        }

        /// <summary>
        /// Tab selection is routed to SwitchCategory only from here on, so tab clicks are not
        /// handled before the slide-in completes.
        /// </summary>
        private void AddListeners()
        {
            SceneRoot.CloseButton.onClick.AddListener(() => { Close(); });
            isBackButtonActive = true;
            tabsController.SetSelectCategoryAction(SwitchCategory);
        }
        
        /// <summary>
        /// Waits for HudController.Hide to complete before displaying the ShrubShopPopup HUD group,
        /// so the two never overlap. It runs as its own coroutine, and callers do not wait for it.
        /// </summary>
        private void InitHud()
        {
            Coroutines.ContinueWith((IEnumerator)HudController.Hide(false).Await(),
                    () => HudController.Display(HudGroupType.ShrubShopPopup).Await())
                .StartAndCatch();
        }

        /// <summary>
        /// Keeps only the shrub configs whose IsVisibleInShop is true at the current Scheduler
        /// time.
        /// </summary>
        private void LoadShrubsConfigs()
        {
            shrubItemsData =
                IsoItemConfigService.GetConfigsByCategory(IsoItemCategory.Shrub).Where(shrub => shrub.Shrub.IsVisibleInShop(Scheduler))
                    .ToList();
        }
        
        #region Popup State Methods

        /// <summary>
        /// If the player can still place for this friend, the shop is shown when shrubs remain and
        /// the out-of-shrubs panel otherwise. If the player cannot place, the already-gifted panel
        /// is shown. Each branch activates exactly one of the three canvas groups.
        /// </summary>
        private void InitPopupState()
        {
            if (VisitFriendsStateService.CanPlaceForFriend())
            {
                if (VisitFriendsStateService.HasAvailableShrubs())
                {
                    InitShrubShopState();
                }
                else
                {
                    InitNoShrubsState();
                }
            }
            else
            {
                InitGiftedFriendState();
            }
        }

        /// <summary>
        /// Existing cards are removed first so repeated opens do not stack duplicates; one card is
        /// then created per shrubItemsData entry, in list order.
        /// </summary>
        private void InitScrollList()
        {
            SceneRoot.ContainerScrollRect.content.RemoveChildren();
            
            SceneRoot.ContainerScrollRect.ApplyPlatformSettings();

            foreach (IsoItemConfig shrubItemsDatum in shrubItemsData)
            {
                CreateShrubShopCard(shrubItemsDatum);
            }
        }

        /// <summary>
        /// Shows the friend's avatar, level and refill timer. If the friend has a placed shrub, it
        /// also shows that shrub's icon and a localised line naming the friend and the plant.
        /// Otherwise GiftedFriendNameText is left unchanged.
        /// </summary>
        private void InitGiftedFriendState()
        {
            SceneRoot.AlreadyGiftedCanvasGroup.gameObject.SetActive(true);
            SceneRoot.NoMoreShrubsCanvasGroup.gameObject.SetActive(false);
            SceneRoot.ShopCanvasGroup.gameObject.SetActive(false);

            var recentFriend = SocialFriendsService.GetUserBySbsUserId(VisitFriendsStateService.FriendSbsId);
            PlayerProfileAvatarViewController playerProfileAvatarViewController =
                InjectionService.Inject(new PlayerProfileAvatarViewController());
            playerProfileAvatarViewController.Init(SceneRoot.AvatarView, recentFriend);
            SceneRoot.GiftedFriendLevelText.text = recentFriend.GetJuneLevel().ToString();

            ShowShrubRefillTimer();
            
            // Looked up with the friend's own id, taken from the profile fetched above.
            OptionalResult<IsoItemState> recentFriendPlacedShrub = VisitFriendsStateService.GetCurrentPlacedShrub(recentFriend.GetSbsUserId());
            if (recentFriendPlacedShrub.HasValue)
            {
                IsoItemUIController isoItemUIController =
                    InjectionService.Inject(new IsoItemUIController(SceneRoot.IsoItemUiView));
                isoItemUIController.Init(recentFriendPlacedShrub.Value.Config);

                string friendShrubName = LocalisationService.GetIsoItemName(recentFriendPlacedShrub.Value.Id);
                SceneRoot.GiftedFriendNameText.text = LocalisationService.GetText("visit_friends.shop.friend_cap_reached.desc",
                                                                                  "friendname", recentFriend.GetName(),
                                                                                  "plantname", friendShrubName);

            }
        }

        /// <summary>
        /// The timer is hidden first and shown again only while the shop is not complete, so a
        /// complete shop shows no countdown.
        /// </summary>
        private void InitShrubShopState()
        {
            SceneRoot.AlreadyGiftedCanvasGroup.gameObject.SetActive(false);
            SceneRoot.NoMoreShrubsCanvasGroup.gameObject.SetActive(false);
            SceneRoot.ShopCanvasGroup.gameObject.SetActive(true);
            
            DisableShrubTimers();
            InitScrollList();

            if (!VisitFriendsStateService.IsShopComplete())
            {
                ShowShrubRefillTimer();
            }
        }

        /// <summary>
        /// Unlike the shop state, this state always shows the refill countdown.
        /// </summary>
        private void InitNoShrubsState()
        {
            SceneRoot.AlreadyGiftedCanvasGroup.gameObject.SetActive(false);
            SceneRoot.ShopCanvasGroup.gameObject.SetActive(false);
            SceneRoot.NoMoreShrubsCanvasGroup.gameObject.SetActive(true);
            
            SceneRoot.NoMoreShrubsText.text = LocalisationService.GetText("visit_friends.shop.out_of_shrubs");
            
            ShowShrubRefillTimer();
        }
        
        /// <summary>
        /// Shared by all three states; it fills the timer text's "time" parameter with a short
        /// localised form of GetNextRefillTime.
        /// </summary>
        private void ShowShrubRefillTimer()
        {
            // The remaining time is read after RefreshShopState runs, so the countdown shown
            // reflects the state from after the refresh.
            //Bugfix: avoid keeping players stuck on zero countdown
            VisitFriendsStateService.RefreshShopState();
            System.TimeSpan timeUntilNextRefill = VisitFriendsStateService.GetNextRefillTime();
            
            string formattedTime = LocalisationService.GetShortLocalizedTimeSpan(timeUntilNextRefill);
            EnableShrubTimers(LocalisationService.GetText("visit_friends.shop.new_plants.desc", "time", formattedTime));
        }

        private void DisableShrubTimers()
        {
            SceneRoot.ShrubTimerText.gameObject.SetActive(false);
        }

        private void EnableShrubTimers(string text)
        {
            SceneRoot.ShrubTimerText.text = text;
            SceneRoot.ShrubTimerText.gameObject.SetActive(true);
        }
        
        #endregion
        
        /// <summary>
        /// Seasonal shrubs use the special prefab, because InitCardState later casts the card to
        /// SpecialShrubShopCardView for them; the prefab choice and that cast must stay in step.
        /// </summary>
        private void CreateShrubShopCard(IsoItemConfig isoItemConfig)
        {
            ShrubShopCardView prefab = !isoItemConfig.Shrub.IsSeasonalShrub()
                ? SceneRoot.ShrubShopCardPrefab
                : SceneRoot.SpecialShrubShopCardPrefab;
            ShrubShopCardView shrubShopCardView = Instantiate(prefab, SceneRoot.ContainerScrollRect.content.transform);
            IsoItemUIController isoItemUIController =
                InjectionService.Inject(new IsoItemUIController(shrubShopCardView.IsoItemUiView));
            isoItemUIController.Init(isoItemConfig);

            shrubShopCardView.ShrubNameText.text = LocalisationService.GetIsoItemName(isoItemConfig.Id);

            shrubShopCardView.NoSpaceTooltipText.text = LocalisationService.GetText("visit_friends.shrub_no_space");
            
            CostConfig shrubCost = isoItemConfig.GetShrubCost(VisitFriendsStateService.State);
            // When the cost computed for the current state has an amount of 0, the localised
            // free-button text takes the place of the number.
            shrubShopCardView.ButtonCardView.PriceText.text = LocalisationService.GetText("visit_friends.shop.item_cost",
                                                               "icon", shrubCost.CurrencyType.ToTextMeshProIcon().ToFormattedString(),
                                                               "amount", shrubCost.Amount != 0 ? isoItemConfig.Cost.Amount.ToString() : LocalisationService.GetText("visit_friends.free_button"));
            
            InitCardState(isoItemConfig, shrubShopCardView);
        }
        
        /// <summary>
        /// Finds the grid position at the screen centre of the iso camera, enters placement mode
        /// for this shrub there, and closes the shop so the island is visible for placement.
        /// </summary>
        private void OnShrubBuyButtonClicked(IsoItemConfig isoitemConfig)
        {
            IntVector halfTileCoord = Grid.ScreenCenterToGridPosition(IslandIsometryController.SceneRoot.IsoCamera);
            InjectionService.Inject(new EnterPlacementIsoItemCommand(isoitemConfig, halfTileCoord)).Execute();
            Close();
        }

        /// <summary>
        /// An unavailable shrub gets a disabled button and no click listener. An available one gets
        /// the buy listener, but its button is clickable and the no-space tooltip hidden only when
        /// free space exists. For example, TotalFreeSpace 0 leaves the button disabled with the
        /// tooltip shown.
        /// </summary>
        private void InitCardState(IsoItemConfig isoItemConfig, ShrubShopCardView cardView)
        {
            if (!VisitFriendsStateService.State.IsShrubAvailable(isoItemConfig))
            {
                cardView.ButtonCardView.BuyButton.interactable = false;
            }
            else
            {
                cardView.ButtonCardView.BuyButton.onClick.AddListener(() => OnShrubBuyButtonClicked(isoItemConfig));
                cardView.ButtonCardView.BuyButton.interactable = GridMap.TotalFreeSpace > 0;
                cardView.NoSpaceTooltip.gameObject.SetActive(GridMap.TotalFreeSpace <= 0);
            }
            
            // Combines how many of this shrub can still be placed with its DailyCap in one
            // localised line.
            int currentlyAvailableAmount = VisitFriendsStateService.State.GetShrubsAvailableForPlacementOfType(isoItemConfig);
            cardView.DailyCapText.text = LocalisationService.GetText("visit_friends.shop.available_plants",
                                                                      "available", currentlyAvailableAmount,
                                                                      "plantcap", isoItemConfig.Shrub.DailyCap);
            
            // The time left is SeasonalEndTime minus Scheduler.UtcNow at the moment the card is
            // built; it does not count down while the panel is open.
            if (isoItemConfig.Shrub.IsSeasonalShrub())
            {
                var specialCard = (SpecialShrubShopCardView)cardView;
                specialCard.TimeLeftText.text =
                    LocalisationService.GetShortLocalizedTimeSpan(isoItemConfig.Shrub.SeasonalEndTime -
                                                                     Scheduler.UtcNow);
                specialCard.TitleText.text = LocalisationService.GetText("visit_friends.time_limited");
            }
        }

        #region Animations

        /// <summary>
        /// The panel tween (OutSine) and both fades are joined, so all three run together over 0.4
        /// s. Each frame, the island button's x is set to the larger of the close button's x and
        /// its starting x. The sliding panel therefore pushes the button right, but never left of
        /// where it began.
        /// </summary>
        private IEnumerator SlideIn()
        {
            Sequence slideSequence = DOTween.Sequence();

            // Slide shop panel in
            Tweener shopAnimTw = SceneRoot.ShopPanel.DOAnchorPosX(0f, SlideInAnimationDuration)
                                             .SetEase(Ease.OutSine);

            shopAnimTw.OnUpdate(() =>
            {
                Vector3 targetButtonPosition = FriendsIslandUIController.SceneRoot.ShrubShopButtonRect.position;
                targetButtonPosition.x = Mathf.Max(SceneRoot.CloseButtonRect.position.x, shopButtonPosition.x);
                FriendsIslandUIController.SceneRoot.ShrubShopButtonRect.position = targetButtonPosition;
            });

            slideSequence.Append(shopAnimTw);

            slideSequence.Join(SceneRoot.CloseButtonCanvasGroup.DOFade(1f, SlideInAnimationDuration));
            // Fade out island win button
            slideSequence.Join(FriendsIslandUIController.SceneRoot.ShrubShopCanvasGroup
                                      .DOFade(0f, SlideInAnimationDuration));

            return slideSequence.Await();
        }

        /// <summary>
        /// Mirrors SlideIn over 0.3 s with the default ease. Each frame it also forces the island
        /// button's fade-in state and visible flag when nothing on the island is selected.
        /// </summary>
        private IEnumerator SlideOut()
        {
            Sequence slideSequence = DOTween.Sequence();

            // Slide shop panel off the screen.
            Tweener shopPanelTw = SceneRoot.ShopPanel.DOAnchorPosX(-SceneRoot.ShopPanel.rect.width, SlideOutAnimationDuration);
        
            shopPanelTw.OnUpdate(() =>
            {
                Vector3 targetButtonPosition = FriendsIslandUIController.SceneRoot.ShrubShopButtonRect.position;
                targetButtonPosition.x = Mathf.Max(SceneRoot.CloseButtonRect.position.x, shopButtonPosition.x);
                FriendsIslandUIController.SceneRoot.ShrubShopButtonRect.position = targetButtonPosition;

                if (!IsoItemInteractionService.HasSelection())
                {
                    FriendsIslandUIController.SceneRoot.ShrubShopButtonAnimator.SetAnimationState(IslandButtonFadeinAnimationState, 1f);
                    FriendsIslandUIController.SceneRoot.ShrubShopButtonAnimator.SetBool(FriendsIslandUIController.VisibleParameter, true);
                }
            });
        
            slideSequence.Append(shopPanelTw);
        
            slideSequence.Join(SceneRoot.CloseButtonCanvasGroup.DOFade(0f, SlideOutAnimationDuration));
            // Fade in island win button again.
            slideSequence.Join(FriendsIslandUIController.SceneRoot.ShrubShopCanvasGroup
                                      .DOFade(1f, SlideOutAnimationDuration));

            return slideSequence.Await();
        }

        #endregion
        
        /// <summary>
        /// Registers the Shop and LoyaltyCard tabs. Shop is applied by calling SwitchCategory
        /// directly, because the tab controller's select action is only wired in AddListeners.
        /// </summary>
        private void InitTabs()
        {
            tabsController = InjectionService.Inject(new TabsController<ShrubShopCategory>());
            tabsController.Init(SceneRoot.TabHighlight, SceneRoot.TabAnimationData);
            tabsController.AddTab(SceneRoot.ShopTab, ShrubShopCategory.Shop);
            tabsController.AddTab(SceneRoot.LoyaltyCardTab, ShrubShopCategory.LoyaltyCard);

            SwitchCategory(ShrubShopCategory.Shop);
        }
        
        /// <summary>
        /// Activates exactly one of the two category objects. Each selection of LoyaltyCard reloads
        /// the stamps from current progress and sends a tracking event.
        /// </summary>
        private void SwitchCategory(ShrubShopCategory category)
        {
            SceneRoot.Shop.SetActive(category == ShrubShopCategory.Shop);
            SceneRoot.LoyaltyCard.SetActive(category == ShrubShopCategory.LoyaltyCard);

            if (category == ShrubShopCategory.LoyaltyCard)
            {
                int loyaltyProgress = VisitFriendsStateService.State.LoyaltyProgress;
                loyaltyCardController.ShowStamps(loyaltyProgress, false);

                TrackLoyaltyTabOpened();
            }
        }

        /// <summary>
        /// The card is set up with the required stamp count and the reward config; this must happen
        /// before the LoyaltyCard tab is first selected.
        /// </summary>
        private void InitLoyaltyCard()
        {
            int requiredStamps = VisitFriendsStateService.GetRequiredLoyaltyStampCount();
            
            loyaltyCardController = InjectionService.Inject(new LoyaltyCardController(SceneRoot.LoyaltyCardView));
            loyaltyCardController.Init(requiredStamps, VisitFriendsConfigService.LoyaltyConfig.RewardConfig);
            
            SceneRoot.LoyaltyCardView.CardTitle.text = LocalisationService.GetText("visit_friends.loyalty.title");
            SceneRoot.LoyaltyText.text = LocalisationService.GetText("visit_friends.loyalty.text");
        }

        /// <summary>
        /// Sends a ui_usage event with fixed parameters each time the loyalty tab is opened.
        /// </summary>
        private void TrackLoyaltyTabOpened()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                { "feature", "visit_friends" },
                { "user_action", "open" },
                { "source", "lt_tab" },
            };

            TrackingService.Track("ui_usage", parameters);
        }
    }
}
