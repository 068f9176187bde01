/*
 * Runs the first seasonal-set tutorial as one asynchronous command. Execute chains a fixed
 * sequence of coroutine steps. Most steps spotlight one element of the seasonal set popup, the
 * shop or the island UI, show a speech bubble, wait for a touch and record a tracked tutorial
 * step. The spotlight and speech bubble controllers are loaded first and kept in fields that every
 * later step reuses, so LoadDependencies must finish before any explaining step runs. The flow
 * moves from the set popup to the shop, grants currency equal to the tutorial item's cost, then
 * waits for the purchase and for placement at the position given to the constructor. The back
 * button and the placement cancel button stay blocked until FinalizeTutorial restores them.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
    /// <summary>
    /// A command object built per tutorial run. The injected services are assigned through the
    /// Inject-marked setters, so they are usable only after injection and before Execute.
    /// </summary>
    public class StartSeasonalSet1TutorialCommand : ICommandAsync
    {
        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        [Inject]
        public IBackButtonService BackButtonService { private get; set; }

        [Inject]
        public SeasonalStateService SeasonalStateService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }
        
        [Inject]
        public TutorialStateService TutorialStateService { private get; set; }
        
        [Inject]
        public SeasonalSetPopupController SeasonalSetPopupController { private get; set; }

        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        [Inject]
        public IsoItemConfigService IsoItemConfigService { private get; set; }

        [Inject]
        public CurrencyStateService CurrencyStateService { private get; set; }
        
        [Inject]
        public ShopPopupController ShopPopupController { private get; set; }
        
        [Inject]
        public IslandUIController IslandUiController { private get; set; }
        
        [Inject]
        public IslandContextMenuController IslandContextMenuController { private get; set; }

        /// <summary>
        /// Both controllers are null until LoadDependencies assigns them, and every later step
        /// dereferences them.
        /// </summary>
        private SpotlightController spotlightController;
        private SpeechBubbleController speechBubbleController;
        /// <summary>
        /// Filled in LoadDependencies. Its Cost drives the gift amount, the button text and the
        /// doober fly, and the item itself is entered into placement after the purchase.
        /// </summary>
        private IsoItemConfig tutorialItem;
        private WaitForCompletion waitForItemPlaced;

        /// <summary>
        /// Grid position handed to EnterPlacementIsoItemCommand once the item is bought.
        /// </summary>
        private readonly IntVector tutorialItemPos;

        public StartSeasonalSet1TutorialCommand(IntVector tutorialItemPos)
        {
            this.tutorialItemPos = tutorialItemPos;
        }

        public IEnumerator Execute()
        {
            // Runs before the step chain starts, so the player cannot back out at any point.
            // EnableBackButton in FinalizeTutorial is the only place that undoes this.
            DisableBackButton();
            // While the tutorial runs, closing the set popup shows the Funnel HUD group.
            // FinalizeTutorial switches this back to Island.
            SeasonalSetPopupController.ShowHudWhenClosing(HudGroupType.Funnel);
            
            // The order is load-bearing. The early steps read rects from the open set popup until
            // OpenShop closes it, WaitForBuyingBeagles needs the shop opened by OpenShop, and
            // placement needs the purchase. Then is used for the last call because
            // FinalizeTutorial returns no coroutine.
            return LoadDependencies()
                .ContinueWith(() => ExplainShowSetButton())
                .ContinueWith(() => ExplainSeasonalTokens())
                .ContinueWith(() => ExplainTokenRequirements())
                .ContinueWith(() => ShowPrize())
                .ContinueWith(() => ShowBeagles())
                .ContinueWith(() => OpenShop())
                .ContinueWith(() => GiveawayDiamonds())
                .ContinueWith(() => WaitForBuyingBeagles())
                .ContinueWith(() => WaitForPlacingBeagles())
                .ContinueWith(() => ExplainSeasonalProgress())
                .Then(() => FinalizeTutorial());
        }

        #region Steps

        IEnumerator LoadDependencies()
        {
            // Read synchronously before the scenes load, so tutorialItem is set even while the
            // loads are still pending.
            tutorialItem = IsoItemConfigService.GetConfig("608").Value;
            
            // The spotlight loads first, then the speech bubble scene is loaded additively, and
            // each result is stored in its field once it arrives.
            return SceneLoader.Load<SpotlightController>(typeof(SpotlightRoot))
                .ContinueWith(controller => spotlightController = controller)
                .ContinueWith(() => SceneLoader.Load<SpeechBubbleController>(typeof(SpeechBubbleRoot), LoadSceneMode.Additive, false))
                .ContinueWith(controller => speechBubbleController = controller);
        }
        IEnumerator ExplainShowSetButton()
        {
            // Tracked before anything is shown, so the step is recorded even if the player never
            // touches the button.
            SeasonalStateService.TrackSeasonAction(
                SeasonalStateService.ActionSource.Tutorial,
                string.Empty,
                SeasonalTutorialConstants.TutorialStep.ShowcaseGazeboPopup);
            
            // The button sits on a UI canvas, so its transform is a RectTransform. That gives both
            // a world position and a sizeDelta for sizing the spotlight.
            RectTransform buttonRect = (RectTransform) SeasonalSetPopupController.SceneRoot.ShowButton.transform;
            Vector3 bubbleWorldPosition = buttonRect.position + SeasonalTutorialConstants.ShowButtonOffset;
            // Converts the world position through the popup canvas camera, because the spotlight
            // draws in its own canvas space.
            Vector2 spotlightPosition = spotlightController.WorldToSpotlightPos(buttonRect.position, SeasonalSetPopupController.SceneRoot.Canvas.worldCamera);
            SpriteEffectFactory.AddButtonHighlight(SeasonalSetPopupController.SceneRoot.ShowButton.gameObject);

            speechBubbleController.FadeIn("tutorial.seasonal_event.ab01.collection1", bubbleWorldPosition,
                SpeechBubbleArrowPosition.BottomRight);

            // The spotlight is twice the button's size, so a 100x40 button gets a 200x80 hole.
            return spotlightController.ShowAsync(spotlightPosition, buttonRect.sizeDelta * 2f)
                .ContinueWith(
                    () => InjectionService.Inject(new AwaitTouchCommand(SeasonalSetPopupController.SceneRoot.ShowButton))
                        .Execute())
                .ContinueWith(() =>
                {
                    speechBubbleController.FadeOut();

                    return spotlightController.HideAsync();
                })
                .ContinueWith(() =>
                {
                    SeasonalStateService.TrackSeasonAction(
                        SeasonalStateService.ActionSource.Tutorial,
                        string.Empty,
                        SeasonalTutorialConstants.TutorialStep.StartCollecting);
                    
                    // The button's real click is invoked only after the touch and the spotlight
                    // hide. The popup therefore reacts only once the overlay is gone, and the
                    // highlight added earlier is then removed.
                    SeasonalSetPopupController.SceneRoot.ShowButton.onClick.Invoke();
                    SpriteEffectFactory.RemoveButtonHighlight(SeasonalSetPopupController.SceneRoot.ShowButton.gameObject);
                    
                    // The half-second pause gives the popup time to react to the click before the
                    // next step reads the token rect from it.
                    return Coroutines.Coroutines.Yield(Core.AwaitConstants.WaitHalfSecond);
                });
        }

        IEnumerator ExplainSeasonalTokens()
        {
            // This rect anchors both the bubble, through SeasonalTokenOffset, and the spotlight
            // centre.
            RectTransform seasonalTokenRect = SeasonalSetPopupController.GetTutorialItemToken();

            Vector3 bubbleWorldPosition = seasonalTokenRect.position + SeasonalTutorialConstants.SeasonalTokenOffset;
            Vector2 spotlightPosition = spotlightController.WorldToSpotlightPos(seasonalTokenRect.position, SeasonalSetPopupController.SceneRoot.Canvas.worldCamera);

            speechBubbleController.FadeIn("tutorial.seasonal_event.ab01.collection2", bubbleWorldPosition,
                SpeechBubbleArrowPosition.BottomLeft);
            return spotlightController.ShowAsync(spotlightPosition, SeasonalTutorialConstants.SeasonalIconSize)
                .ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand()).Execute())
                .ContinueWith(() =>
                {
                    SeasonalStateService.TrackSeasonAction(
                        SeasonalStateService.ActionSource.Tutorial,
                        string.Empty,
                        SeasonalTutorialConstants.TutorialStep.CollectionPointAck);
                    speechBubbleController.FadeOut();

                    return spotlightController.HideAsync();
                })
                ;
        }

        IEnumerator ExplainTokenRequirements()
        {
            RectTransform seasonalTokensRect = SeasonalSetPopupController.GetTokenRequirements();
            Vector2 spotlightPosition =
                spotlightController.WorldToSpotlightPos(seasonalTokensRect.position, SeasonalSetPopupController.SceneRoot.Canvas.worldCamera);

            SeasonalState seasonalState = SeasonalStateService.CurrentSeason.Value;
            // The number of items still needed feeds the "amount" placeholder. For example,
            // CurrencyNeeded 10 with 3 collected items shows 7.
            var itemsLeft = seasonalState.Config.CurrencyNeeded - seasonalState.CollectedIsoItems.Count;
            string message = LocalisationService.GetText("tutorial.seasonal_event.ab01.collection3", "amount", itemsLeft);

            Vector3 bubbleWorldPosition = seasonalTokensRect.position + SeasonalTutorialConstants.SeasonalRequirementsOffset;
            // FadeInLocalized takes the already formatted text, while the other steps pass a
            // localisation key to FadeIn.
            speechBubbleController.FadeInLocalized(message, bubbleWorldPosition,
                SpeechBubbleArrowPosition.TopRight);

            return spotlightController.ShowAsync(spotlightPosition, SeasonalTutorialConstants.SeasonalProgressBarSize)
                .ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand()).Execute())
                .ContinueWith(() =>
                {
                    SeasonalStateService.TrackSeasonAction(
                        SeasonalStateService.ActionSource.Tutorial,
                        string.Empty,
                        SeasonalTutorialConstants.TutorialStep.EarnMorePointsAck);

                    speechBubbleController.FadeOut();

                    return spotlightController.HideAsync();
                });
        }

        IEnumerator ShowPrize()
        {
            RectTransform prize = SeasonalSetPopupController.GetPrize();
            Vector3 position = prize.position + SeasonalTutorialConstants.SeasonalPrizeOffset;
            Vector2 spotPosition = spotlightController.WorldToSpotlightPos(prize.position, SeasonalSetPopupController.SceneRoot.Canvas.worldCamera);

            speechBubbleController.FadeIn("tutorial.seasonal_event.ab01.collection4", position, SpeechBubbleArrowPosition.TopLeft);
            return spotlightController.ShowAsync(spotPosition, SeasonalTutorialConstants.SeasonalPrizeSize)
                .ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand()).Execute())
                .ContinueWith(() =>
                {
                    SeasonalStateService.TrackSeasonAction(
                        SeasonalStateService.ActionSource.Tutorial,
                        string.Empty,
                        SeasonalTutorialConstants.TutorialStep.UniqueCentrepieceAck);

                    speechBubbleController.FadeOut();

                    return spotlightController.HideAsync();
                })
                ;
        }

        IEnumerator ShowBeagles()
        {
            Image showButtonImage = SeasonalSetPopupController.GetTutorialCardButtonImage();
            RectTransform itemCardRectTransform = SeasonalSetPopupController.GetTutorialItemCard();

            // The bubble is anchored to the parent of the card's button image, but the spotlight
            // centres on the whole item card.
            Vector3 bubblePosition = showButtonImage.transform.parent.position + SeasonalTutorialConstants.SeasonalCardButtonOffset;
            Vector2 spotlightPosition = spotlightController.WorldToSpotlightPos(itemCardRectTransform.position, SeasonalSetPopupController.SceneRoot.Canvas.worldCamera);
            SpriteEffectFactory.AddButtonHighlight(showButtonImage.gameObject);

            speechBubbleController.FadeIn("tutorial.seasonal_event.ab01.collection5", bubblePosition,
                SpeechBubbleArrowPosition.BottomLeft);

            return spotlightController.ShowAsync(spotlightPosition, SeasonalTutorialConstants.SeasonalCardSize)
                .ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand(itemCardRectTransform, itemCardRectTransform.GetComponentInChildren<Animator>()))
                    .Execute())
                .ContinueWith(() =>
                {
                    SeasonalStateService.TrackSeasonAction(
                        SeasonalStateService.ActionSource.Tutorial,
                        string.Empty,
                        SeasonalTutorialConstants.TutorialStep.BeagleTapShow);
                    
                    // Removes the highlight that was added to the card button image at the start
                    // of this step.
                    SpriteEffectFactory.RemoveButtonHighlight(showButtonImage.gameObject);
                    
                    speechBubbleController.FadeOut();

                    return spotlightController.HideAsync();
                })
                ;
        }

        IEnumerator OpenShop()
        {
            // The set popup closes before the shop opens, and with the setting from Execute it
            // reopens the Funnel HUD.
            SeasonalSetPopupController.Close();
            
            // This uses the same config id as LoadDependencies, so the shop and the gifted amount
            // refer to the same item.
            return InjectionService.Inject(new ShowFunnelShopCommand("608"))
                .Execute();
        }

        IEnumerator GiveawayDiamonds()
        {
            GenericPopupSettings settings = new GenericPopupSettings
            {
                TitleText = LocalisationService.GetText("tutorial.seasonal_event.ab01.collection6.headline"),
                MessageText = LocalisationService.GetText("tutorial.seasonal_event.ab01.collection6.desc"),
                ButtonText = LocalisationService.GetText("tutorial.seasonal_event.ab01.collection6.claim_button",
                    "icon_diamonds", TextMeshProConstants.Diamonds.ToFormattedString(),
                    "amount", tutorialItem.Cost.Amount),
                CharacterId = "mrs_talbot",
                CharacterMood = "happy",
                EnabledButtons = GenericPopupButtons.Confirm,
                Color = GenericPopupButtonColor.Blue,
                ButtonHighlight = true
            };

            return PopupLoader.ForceLoad<GenericPopupRoot, GenericPopupController>()
                .ContinueWith(controller =>
                {
                    // Places the gift popup one sorting order above the touch overlay canvas. With
                    // an overlay at 50, the popup draws at 51 and can receive the claim tap.
                    controller.SceneRoot.Canvas.sortingOrder = SceneLoader.GetLoadedController<TouchOverlayController>().SceneRoot.Canvas.sortingOrder + 1;

                    return controller.Display(null, settings);
                })
                .ContinueWith(clickResult =>
                {
                    // The click result is not inspected. The gift is granted after Display
                    // finishes, whatever was clicked.
                    SeasonalStateService.TrackSeasonAction(
                        SeasonalStateService.ActionSource.Tutorial,
                        string.Empty,
                        SeasonalTutorialConstants.TutorialStep.ClaimDiamondGift);
                    
                    // Adding the item's cost as currency and updating the tutorial step are
                    // grouped inside one Save callback, so both changes go into the same save.
                    GameStateService.Save(
                        () =>
                        {
                            CurrencyStateService.AddCurrency(tutorialItem.Cost);
                            InjectionService.Inject(new UpdateTutorialStepCommand(string.Empty)).Execute();
                        });
                    // The fly animation starts only after the save is requested, and its amount
                    // matches the granted cost.
                    return SpawnDoobers();
                })
                ;
        }

        IEnumerator WaitForBuyingBeagles()
        {
            // The direct cast assumes the focused card is a DefaultShopCard. Any other card type
            // throws InvalidCastException here.
            DefaultShopCard shopCardView = (DefaultShopCard)ShopPopupController.GetCurrentFocusedShopCardView();
            SpriteEffectFactory.AddButtonHighlight(shopCardView.DiamondsButton.gameObject);
            
            // we have to position it manually
            // because we are already within the animation
            // in which the card is not at its real position yet
            Vector2 spotlightPosition = spotlightController.SceneRoot.CanvasRect.rect.size * 0.5f;
            // Keeps the original spotlight sorting order, which is restored after the purchase
            // touch.
            var sorting = spotlightController.SceneRoot.Canvas.sortingOrder;
            // Lifts the spotlight one order above the shop canvas so it covers the shop popup.
            spotlightController.SceneRoot.Canvas.sortingOrder = ShopPopupController.SceneRoot.Canvas.sortingOrder + 1;
            return spotlightController.ShowAsync(spotlightPosition, SeasonalTutorialConstants.ShopCardSize)
                .ContinueWith(() =>
                    InjectionService.Inject(new AwaitTouchCommand(shopCardView.GetComponent<RectTransform>(), shopCardView.DiamondsButton.animator)).Execute())
                .Then(() =>
                {
                    SeasonalStateService.TrackSeasonAction(
                        SeasonalStateService.ActionSource.Tutorial,
                        string.Empty,
                        SeasonalTutorialConstants.TutorialStep.BeagleTapPurchase);
                    
                    SpriteEffectFactory.RemoveButtonHighlight(shopCardView.DiamondsButton.gameObject);
                    // Hide is used instead of HideAsync here, so the rest of this block runs
                    // without waiting for a fade.
                    spotlightController.Hide();
                    spotlightController.SceneRoot.Canvas.sortingOrder = sorting;
                    // Placement mode starts with the bought item at the fixed tutorial position.
                    // Its Execute result is not waited on, and the next step waits by its own
                    // means.
                    InjectionService.Inject(new EnterPlacementIsoItemCommand(tutorialItem, tutorialItemPos))
                        .Execute();
                    // Hiding the cancel button leaves confirming as the only way out of placement.
                    // FinalizeTutorial shows it again.
                    IslandContextMenuController.SceneRoot.PlacementView.CancelButton.gameObject.SetActive(false);
                    
                    // we just close the pop up here
                    // because all other options should be visible to the user
                    ShopPopupController.Close();
                })
            ;
        }

        IEnumerator WaitForPlacingBeagles()
        {
            // The delay lets placement mode finish entering before the confirm button is awaited.
            return Coroutines.Coroutines.Yield(Core.AwaitConstants.WaitHalfSecond)
                .ContinueWith(() =>
                    InjectionService.Inject(new AwaitTouchCommand(IslandContextMenuController.SceneRoot.PlacementView.ConfirmButton))
                        .Execute())
                .ContinueWith(() =>
                {
                    SeasonalStateService.TrackSeasonAction(
                        SeasonalStateService.ActionSource.Tutorial,
                        string.Empty,
                        SeasonalTutorialConstants.TutorialStep.BeaglePlaceIso);
                    
                    // As with the set button, the confirm click is invoked manually after the
                    // tutorial touch.
                    IslandContextMenuController.SceneRoot.PlacementView.ConfirmButton.onClick.Invoke();

                    return WaitForDoobersFinished();
                })
                ;
        }

        IEnumerator WaitForDoobersFinished()
        {
            // Setting the flag hands control to other code. The loop yields one frame at a time,
            // and the step ends only when something else sets the flag back to false.
            TutorialStateService.ContinueWithSeasonalTutorial = true;
            while (TutorialStateService.ContinueWithSeasonalTutorial)
            {
                yield return null;
            }
        }

        IEnumerator ExplainSeasonalProgress()
        {
            RectTransform seasonalProgressRect = (RectTransform) IslandUiController.SceneRoot.SeasonalButton.transform;
            Vector3 position = seasonalProgressRect.position + SeasonalTutorialConstants.SeasonalButtonOffset;
            // The spotlight position is converted with the set popup canvas camera, even though
            // the button belongs to the island UI.
            Vector2 spotlightPosition = spotlightController.WorldToSpotlightPos(seasonalProgressRect.position, SeasonalSetPopupController.SceneRoot.Canvas.worldCamera);
            
            speechBubbleController.FadeIn("tutorial.seasonal_event.ab01.collection7", position, SpeechBubbleArrowPosition.BottomLeft);
            // The spotlight is twice the seasonal button's size, the same scaling used for the
            // show button.
            return spotlightController.ShowAsync(spotlightPosition, seasonalProgressRect.sizeDelta * 2.0f)
                .ContinueWith(() => InjectionService.Inject(new AwaitTouchCommand(IslandUiController.SceneRoot.SeasonalButton.Button)).Execute())
                .ContinueWith(() =>
                {
                    SeasonalStateService.TrackSeasonAction(
                        SeasonalStateService.ActionSource.Tutorial,
                        string.Empty,
                        SeasonalTutorialConstants.TutorialStep.TutorialFinished);
                    speechBubbleController.FadeOut();

                    return spotlightController.HideAsync();
                })
                .Then(() => IslandUiController.SceneRoot.SeasonalButton.Button.onClick.Invoke());
        }

        void FinalizeTutorial()
        {
            // Undoes the setup from Execute: the HUD group after closing the set popup, the back
            // button lock, and the hidden placement cancel button.
            SeasonalSetPopupController.ShowHudWhenClosing(HudGroupType.Island);
            EnableBackButton();
            IslandContextMenuController.SceneRoot.PlacementView.CancelButton.gameObject.SetActive(true);
        }

        IEnumerator SpawnDoobers()
        {
            // The sorting order is read from the shop popup canvas, even though the shop was
            // already closed in WaitForBuyingBeagles.
            int sorting = ShopPopupController.SceneRoot.Canvas.sortingOrder;
            var resource = tutorialItem.Cost.ToDooberResource();
            // Keeps the resource type from the cost conversion but takes the amount straight from
            // the item cost.
            DooberResource costResource = new DooberResource
            {
                Type = resource.Type,
                Amount = tutorialItem.Cost.Amount
            };
            DooberFlyConfig config = new DooberFlyConfig
            {
                Direction = DooberFlyDirection.ToResource,
                Resource = costResource,
                ScreenPos = new Vector2(Screen.width, Screen.height) * 0.5f,
                SortingOrder = sorting,
                ShowFlourish = true,
                BlockInput = true
            };
            return InjectionService.Inject(new ResourceDooberFlyCommand(costResource.Type, config))
                .Execute();
        }

        void DisableBackButton()
        {
            // Disables first, then locks. EnableBackButton reverses this by unlocking before
            // enabling.
            BackButtonService.Disable(false);
            BackButtonService.IsLocked = true;
        }

        void EnableBackButton()
        {
            BackButtonService.IsLocked = false;
            BackButtonService.Enable(false);
        }

        #endregion
    }
}
