/*
 * Runs the slide-in shrub shop panel shown while visiting a friend's island. Init filters the
 * shrub configs once. Each Display resets the HUD, marks the shop tooltips seen, picks one of
 * three panel states from the visit state service, animates the panel in, and only then wires the
 * close and back handlers. Close removes those handlers, restores the island's shop button and
 * slides the panel out before deactivating it. Input is switched off for each slide, and during
 * both slides the island's shop button is pushed along with the close button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class ShrubShopController : SceneController<ShrubShopController, ShrubShopRoot>, IBackButtonHandler
    {
        /// <summary>
        /// Animator state applied to the island's shop button during the slide-out while nothing on
        /// the island is selected.
        /// </summary>
        private static readonly string IslandButtonFadeinAnimationState = "island_button_fadein";

        /// <summary>
        /// Slide lengths in seconds; each also times the fades joined to that slide.
        /// </summary>
        private const float SlideInAnimationDuration = 0.4f;
        private const float SlideOutAnimationDuration = 0.3f;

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

        /// <summary>
        /// Shrubs visible in the shop, filled once by Init and reused by every Display, so
        /// visibility is judged at Init time.
        /// </summary>
        private List<IsoItemConfig> shrubItemsData;
        /// <summary>
        /// World position of the island's shop button, captured in Display before the slide; both
        /// slides keep the button's x at or right of this value.
        /// </summary>
        private Vector3 shopButtonPosition;
        /// <summary>
        /// True only from the end of the slide-in until the next RemoveListeners, so back presses
        /// during an animation or after closing do nothing.
        /// </summary>
        private bool isBackButtonActive;
        public override IEnumerator Init()
        {
            InitHud();
            LoadShrubsConfigs();
            
            ErrorAnalyticsService.AddBreadcrumb($"friends island free space: {GridMap.TotalFreeSpace}");
            return base.Init();
        }

        /// <summary>
        /// The setup runs as soon as this is called, but the returned chain is what re-enables
        /// input and adds the handlers, so the caller must run it to completion or input stays
        /// disabled.
        /// </summary>
        public IEnumerator Display()
        {
            AudioService.PlaySFX(AudioId.iso_ui_popup_open);
            EventSystemService.DisableEventSystem();
            InitHud();
            
            SceneRoot.gameObject.SetActive(true);
            shopButtonPosition = FriendsIslandUIController.SceneRoot.ShrubShopButtonRect.position;
            SceneRoot.CloseButtonCanvasGroup.alpha = 0;
            // Parks the panel one full width left of its anchor, the start point SlideIn animates
            // from to x = 0; a 600-wide panel starts at -600.
            SceneRoot.ShopPanel.SetAnchorX(-SceneRoot.ShopPanel.rect.width);
            FriendsIslandUIController.SceneRoot.ShrubShopButtonAnimator.enabled = false;
            
            UpdateTooltipFlags();
            InitPopupState();

            return SlideIn()
                .ContinueWith(() =>
                {
                    // The island's shop button is hidden only once the panel is fully in, and
                    // input comes back before AddListeners wires the close handlers.
                    FriendsIslandUIController.SceneRoot.ShrubShopButtonRect.gameObject.SetActive(false); 
                    EventSystemService.EnableEventSystem();
                }).ContinueWith(AddListeners);
        }

        /// <summary>
        /// Opening the shop counts as seeing both shop tooltips; the two flags are set inside one
        /// GameStateService.Save call.
        /// </summary>
        private void UpdateTooltipFlags()
        {
            GameStateService.Save(() =>
            {
                VisitFriendsStateService.SetNewShrubInShopTooltipSeen();
                VisitFriendsStateService.SetShrubShopReplenishedTooltipSeen();
            });
        }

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

        protected override void RemoveListeners()
        {
            isBackButtonActive = false;
            base.RemoveListeners();
        }

        /// <summary>
        /// Undoes Display: input and handlers off, the island's shop button shown again, made
        /// raycast-blocking and interactable, reset to unit scale, then the slide-out. The panel is
        /// deactivated and input restored only after the animation, which runs as a fire-and-forget
        /// routine.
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
            
            SlideOut().ContinueWith(() =>
            {
                EventSystemService.EnableEventSystem();
                SceneRoot.gameObject.SetActive(false);
            }).StartAndCatch();
        }

        private void AddListeners()
        {
            SceneRoot.CloseButton.onClick.AddListener(Close);
            isBackButtonActive = true;
        }

        /// <summary>
        /// Hides the HUD and then shows the shrub shop HUD group once hiding completes; the chain
        /// is started with errors caught, so callers do not wait for it.
        /// </summary>
        private void InitHud()
        {
            HudController.Hide(false).Await().
                ContinueWith(() => HudController.Display(HudGroupType.ShrubShopPopup).Await()).StartAndCatch();
        }

        private void LoadShrubsConfigs()
        {
            shrubItemsData = IsoItemConfigService.GetConfigsByCategory(IsoItemCategory.Shrub).Where(shrub => shrub.Shrub.IsVisibleInShop(Scheduler)).ToList();
        }

        /// <summary>
        /// Chooses one of three exclusive panels: the shop when CanPlaceForFriend is true and
        /// shrubs remain, the empty-shop message when none remain, and the already-gifted view when
        /// CanPlaceForFriend is false.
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
        /// Clears the cards from an earlier Display, then builds one card per entry of
        /// shrubItemsData, in list order.
        /// </summary>
        private void InitScrollList()
        {
            SceneRoot.ContainerScrollRect.content.RemoveChildren();
            SceneRoot.ContainerScrollRect.ApplyPlatformSettings();
            
            foreach (var isoItemConfig in shrubItemsData)
            {
                CreateShrubShopCard(isoItemConfig);
            }
        }

        /// <summary>
        /// Shows the friend's avatar, level and refill timer; the plant preview and description are
        /// filled only when a currently placed shrub is found, otherwise they keep whatever they
        /// last showed.
        /// </summary>
        private void InitGiftedFriendState()
        {
            SceneRoot.AlreadyGiftedCanvasGroup.gameObject.SetActive(true);
            SceneRoot.NoMoreShrubsCanvasGroup.gameObject.SetActive(false);
            SceneRoot.ShopCanvasGroup.gameObject.SetActive(false);

            var friend = SocialFriendsService.GetUserBySbsUserId(VisitFriendsStateService.FriendSbsId);
            var giftedShrub = VisitFriendsStateService.GetCurrentPlacedShrub(friend.GetSbsUserId());

            var avatarViewController = InjectionService.Inject(new PlayerProfileAvatarViewController());
            avatarViewController.Init(SceneRoot.AvatarView, friend);
            
            SceneRoot.GiftedFriendLevelText.text = friend.GetJuneLevel().ToString();
            ShowShrubRefillTimer();
            
            if (giftedShrub.HasValue)
            {
                var isoItemPreview = InjectionService.Inject(new IsoItemUIController(SceneRoot.IsoItemUiView));
                isoItemPreview.Init(giftedShrub.Value.Config);
                
                var plantName = LocalisationService.GetIsoItemName(giftedShrub.Value.Id);
                SceneRoot.GiftedFriendNameText.text = LocalisationService.GetText("visit_friends.shop.friend_cap_reached.desc", "friendname", friend.GetName(), "plantname", plantName);
            }
        }

        /// <summary>
        /// The timer label is hidden first and shown again by ShowShrubRefillTimer only while the
        /// shop is not complete.
        /// </summary>
        private void InitShrubShopState()
        {
            SceneRoot.AlreadyGiftedCanvasGroup.gameObject.SetActive(false);
            SceneRoot.NoMoreShrubsCanvasGroup.gameObject.SetActive(false);
            SceneRoot.ShopCanvasGroup.gameObject.SetActive(true);
            SceneRoot.ShrubTimerText.gameObject.SetActive(false);
            
            InitScrollList();
            if (!VisitFriendsStateService.IsShopComplete())
                ShowShrubRefillTimer();
        }
        
        private void InitNoShrubsState()
        {
            SceneRoot.AlreadyGiftedCanvasGroup.gameObject.SetActive(false);
            SceneRoot.ShopCanvasGroup.gameObject.SetActive(false);
            SceneRoot.NoMoreShrubsCanvasGroup.gameObject.SetActive(true);
           
            SceneRoot.NoMoreShrubsText.text = LocalisationService.GetText("visit_friends.shop.out_of_shrubs");
            ShowShrubRefillTimer();
        }

        private void ShowShrubRefillTimer()
        {
            // Reads the refill time after RefreshShopState runs, so the label uses the value from
            // after the refresh.
            VisitFriendsStateService.RefreshShopState();
            var timeToRefill = VisitFriendsStateService.GetNextRefillTime();
            var refillSeconds = LocalisationService.GetShortLocalizedTimeSpan(timeToRefill);
            
            SceneRoot.ShrubTimerText.gameObject.SetActive(true);
            SceneRoot.ShrubTimerText.text = LocalisationService.GetText("visit_friends.shop.new_plants.desc", "time", refillSeconds);
        }

        /// <summary>
        /// Seasonal shrubs get the special prefab; InitCardState relies on this pairing when it
        /// casts the card.
        /// </summary>
        private void CreateShrubShopCard(IsoItemConfig isoItemConfig)
        {
            var prefab = isoItemConfig.Shrub.IsSeasonalShrub() ? SceneRoot.SpecialShrubShopCardPrefab : SceneRoot.ShrubShopCardPrefab;
            var item = UnityEngine.Object.Instantiate(prefab, SceneRoot.ContainerScrollRect.content.transform);

            var isoItemUIController = InjectionService.Inject(new IsoItemUIController(item.IsoItemUiView));
            isoItemUIController.Init(isoItemConfig);

            item.ShrubNameText.text = LocalisationService.GetIsoItemName(isoItemConfig.Id);
            item.NoSpaceTooltipText.text = LocalisationService.GetText("visit_friends.shrub_no_space");
            
            var cost = isoItemConfig.GetShrubCost(VisitFriendsStateService.State);
            // A zero cost shows the free label; otherwise the amount shown is taken from
            // the state-dependent cost.
            item.ButtonCardView.PriceText.text = LocalisationService.GetText("visit_friends.shop.item_cost", "icon", cost.CurrencyType.ToTextMeshProIcon().ToFormattedString(string.Empty), "amount", cost.Amount != 0 ? cost.Amount.ToString() : LocalisationService.GetText("visit_friends.free_button"));
                
            InitCardState(isoItemConfig, item);
        }
        
        /// <summary>
        /// Enters placement mode for the chosen shrub at the grid cell under the center of the
        /// island's iso camera view, then closes the shop.
        /// </summary>
        private void OnShrubBuyButtonClicked(IsoItemConfig isoitemConfig)
        {
            var center = Grid.ScreenCenterToGridPosition(IslandIsometryController.SceneRoot.IsoCamera);
            InjectionService.Inject(new EnterPlacementIsoItemCommand(isoitemConfig, center)).Execute();
            Close();
        }

        /// <summary>
        /// An unavailable shrub gets a disabled button and no click handler, and its no-space
        /// tooltip is left as the prefab has it. An available one gets the handler, but the button
        /// is enabled only while the grid has free space; with TotalFreeSpace 0 the button is
        /// disabled and the tooltip shown.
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
            
            // The label shows this count against the config's daily cap, for example available 2
            // with plantcap 3.
            var limitedByDailyCap = VisitFriendsStateService.State.GetShrubsAvailableForPlacementOfType(isoItemConfig);
            
            cardView.DailyCapText.text = LocalisationService.GetText("visit_friends.shop.available_plants", "available", limitedByDailyCap, "plantcap", isoItemConfig.Shrub.DailyCap);

            // special card only options
            if (isoItemConfig.Shrub.IsSeasonalShrub())
            {
                // The cast holds because CreateShrubShopCard used the special prefab for every
                // seasonal shrub.
                var specialCardView = (SpecialShrubShopCardView)cardView;
                specialCardView.TimeLeftText.text = LocalisationService.GetShortLocalizedTimeSpan(isoItemConfig.Shrub.SeasonalEndTime - Scheduler.UtcNow);
                specialCardView.TitleText.text = LocalisationService.GetText("visit_friends.time_limited");
            }
        }

        /// <summary>
        /// Tweens the panel to x = 0 with an OutCubic ease while the close button fades in and the
        /// island's shop button fades out over the same duration; the returned enumerator completes
        /// with the sequence.
        /// </summary>
        private IEnumerator SlideIn()
        {
            var sequence = DOTween.Sequence();
            
            var slideAnimation = SceneRoot.ShopPanel.DOAnchorPosX(0, SlideInAnimationDuration).SetEase(Ease.OutCubic);
            slideAnimation.OnUpdate(() =>
            {
                var buttonPos = FriendsIslandUIController.SceneRoot.ShrubShopButtonRect.position;
                // Keeps the shop button level with the close button but never left of its captured
                // x: with the captured x at 100 and the close button at 40 it stays at 100; once
                // the close button reaches 130 it moves to 130.
                buttonPos.x = Mathf.Max(SceneRoot.CloseButtonRect.position.x, shopButtonPosition.x);
                FriendsIslandUIController.SceneRoot.ShrubShopButtonRect.position = buttonPos;
            });
            
            sequence.Append(slideAnimation);
            sequence.Join(SceneRoot.CloseButtonCanvasGroup.DOFade(1f, SlideInAnimationDuration));
            sequence.Join(FriendsIslandUIController.SceneRoot.ShrubShopCanvasGroup.DOFade(0f, SlideInAnimationDuration));
            
            return sequence.Await();
        }

        /// <summary>
        /// Mirrors SlideIn: the panel returns one width left, the close button fades out and the
        /// island's shop button fades back in.
        /// </summary>
        private IEnumerator SlideOut()
        {
            var sequence = DOTween.Sequence();
            
            var slideAnimation = SceneRoot.ShopPanel.DOAnchorPosX(-SceneRoot.ShopPanel.rect.width, SlideOutAnimationDuration);
            
            slideAnimation.OnUpdate(() =>
            {
                var buttonPos = FriendsIslandUIController.SceneRoot.ShrubShopButtonRect.position;
                buttonPos.x = Mathf.Max(SceneRoot.CloseButtonRect.position.x, shopButtonPosition.x);
                FriendsIslandUIController.SceneRoot.ShrubShopButtonRect.position = buttonPos;

                // While nothing on the island is selected, each update forces the shop button's
                // animator into the fade-in state and sets its visible parameter.
                if (!IsoItemInteractionService.HasSelection())
                {
                    FriendsIslandUIController.SceneRoot.ShrubShopButtonAnimator.SetAnimationState(IslandButtonFadeinAnimationState, 1f, 0);
                    FriendsIslandUIController.SceneRoot.ShrubShopButtonAnimator.SetBool(FriendsIslandUIController.VisibleParameter, true);
                }
            });

            sequence.Append(slideAnimation);
            sequence.Join(SceneRoot.CloseButtonCanvasGroup.DOFade(0f, SlideOutAnimationDuration));
            sequence.Join(FriendsIslandUIController.SceneRoot.ShrubShopCanvasGroup.DOFade(1f, SlideOutAnimationDuration));
            
            return sequence.Await();
        }
    }
}
