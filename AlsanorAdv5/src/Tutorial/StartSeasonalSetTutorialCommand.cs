/*
 * Runs the seasonal set tutorial as one coroutine chain: it explains parts of the open seasonal
 * popup, then guides the player through buying and placing a single item. Execute first locks the
 * back button and stops the popup from bringing the HUD back, and FinalizeTutorial undoes both at
 * the end. LoadDependencies must run first, because every later step reads the
 * spotlightController, speechBubbleController and tutorialItem fields it sets. Each explain step
 * follows the same pattern: point the spotlight and a speech bubble at a target, wait for a touch,
 * report the step through TrackSeasonAction, then fade out. WaitForDoobersFinished waits on a
 * TutorialStateService flag that other code must clear.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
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
    /// The [Inject] properties can only be set from outside; this class reads them privately.
    /// Execute returns the whole tutorial as one IEnumerator for the caller to run.
    /// </summary>
    public class StartSeasonalSetTutorialCommand : ICommandAsync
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
        public SeasonalPopupController SeasonalSetPopupController { private get; set; }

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
        public IslandUIController IslandUIController { private get; set; }

        [Inject]
        public IslandContextMenuController IslandContextMenuController { private get; set; }

        /// <summary>
        /// Set in LoadDependencies. Every step after it uses these, up to ExplainSeasonalProgress.
        /// </summary>
        private SpotlightController spotlightController;
        private SpeechBubbleController speechBubbleController;

        /// <summary>
        /// Found by the same id string that OpenShop passes to the shop. The currency gift, the
        /// purchase and the placement therefore all refer to this one item.
        /// </summary>
        private IsoItemConfig tutorialItem;

        private WaitForCompletion waitForItemPlaced;

        /// <summary>
        /// The grid position where WaitForBuyingBeagles starts the placement of tutorialItem.
        /// </summary>
        private readonly IntVector tutorialItemPos;

        public StartSeasonalSetTutorialCommand(IntVector tutorialItemPos)
        {
            this.tutorialItemPos = tutorialItemPos;
        }

        /// <summary>
        /// The back button is locked before any step runs. The HUD setting also takes effect when
        /// OpenShop closes the popup. Both are restored only by FinalizeTutorial, so a step that
        /// never finishes leaves them in place. The steps run in the listed order, each one after
        /// the previous coroutine ends.
        /// </summary>
        public IEnumerator Execute()
        {
            DisableBackButton();
            SeasonalSetPopupController.ShowHudWhenClosing(HudGroupType.None);

            return LoadDependencies()
                .ContinueWith(ExplainShowSetButton)
                .ContinueWith(ExplainSeasonalTokens)
                .ContinueWith(ExplainTokenRequirements)
                .ContinueWith(ShowPrize)
                .ContinueWith(ShowBeagles)
                .ContinueWith(OpenShop)
                .ContinueWith(GiveawayDiamonds)
                .ContinueWith(WaitForBuyingBeagles)
                .ContinueWith(WaitForPlacingBeagles)
                .ContinueWith(ExplainSeasonalProgress)
                .ContinueWith(FinalizeTutorial);
        }

        private IEnumerator LoadDependencies()
        {
            // Read before any step that needs it: GiveawayDiamonds uses its Cost and
            // WaitForBuyingBeagles places it.
            tutorialItem = IsoItemConfigService.GetConfig("608").Value;
            // The two scenes load one after the other. Each controller is stored in its field as
            // soon as its load yields it.
            return SceneLoader.Load<SpotlightController>(typeof(SpotlightRoot), LoadSceneMode.Additive, true)
                .ContinueWith(controller => spotlightController = controller)
                .ContinueWith(() => SceneLoader.Load<SpeechBubbleController>(typeof(SpeechBubbleRoot), LoadSceneMode.Additive, false))
                .ContinueWith(controller => speechBubbleController = controller);

        }

        private IEnumerator ExplainShowSetButton()
        {
            SeasonalStateService.TrackSeasonAction(SeasonalStateService.ActionSource.Tutorial, string.Empty,
                SeasonalTutorialConstants.TutorialStep.ShowcaseGazeboPopup);
            // The bubble is placed at a fixed offset from the button. The spotlight position is
            // converted through the popup canvas camera into spotlight coordinates.
            var   showButtonTransform = (RectTransform) SeasonalSetPopupController.SceneRoot.ShowButton.transform;
            Vector3 speechBubbleShowLocation = showButtonTransform.position + SeasonalTutorialConstants.ShowButtonOffset;
            Vector2 spotlightPos = spotlightController.WorldToSpotlightPos(showButtonTransform.position,
                SeasonalSetPopupController.SceneRoot.Canvas.worldCamera);

            SpriteEffectFactory.AddButtonHighlight(SeasonalSetPopupController.SceneRoot.ShowButton.gameObject);
            speechBubbleController.FadeIn("tutorial.seasonal_event.ab02.collection1", speechBubbleShowLocation, SpeechBubbleArrowPosition.BottomRight);
            // The spotlight is twice the button's size, so a 150x60 button gets a 300x120
            // spotlight. Passing the button to AwaitTouchCommand keeps the chain waiting on that
            // target.
            return spotlightController.ShowAsync(spotlightPos, showButtonTransform.sizeDelta * 2, true, false)
                .ContinueWith(() => InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand(SeasonalSetPopupController.SceneRoot.ShowButton)).Execute())
                .ContinueWith(() =>
                {
                    speechBubbleController.FadeOut();
                    return spotlightController.HideAsync();
                })
                .ContinueWith(() =>
                {
                    SeasonalStateService.TrackSeasonAction(SeasonalStateService.ActionSource.Tutorial, string.Empty,
                        SeasonalTutorialConstants.TutorialStep.StartCollecting);
                    // The button's click is fired from code only after the spotlight has hidden.
                    // The half-second yield then runs before ExplainSeasonalTokens reads the
                    // token's position.
                    SeasonalSetPopupController.SceneRoot.ShowButton.onClick.Invoke();
                    SpriteEffectFactory.RemoveButtonHighlight(SeasonalSetPopupController.SceneRoot.ShowButton.gameObject);
                    return Coroutines.Coroutines.Yield(AwaitConstants.WaitHalfSecond);
                });

        }

        private IEnumerator ExplainSeasonalTokens()
        {

            // This rect is read after the show button's click from the previous step has run.
            var tokenRect = SeasonalSetPopupController.GetTutorialItemToken();

            Vector3 speechBubbleShowLocation = tokenRect.position + SeasonalTutorialConstants.SeasonalTokenOffset;
            Vector2 spotlightPos = spotlightController.WorldToSpotlightPos(tokenRect.position, SeasonalSetPopupController.SceneRoot.Canvas.worldCamera);

            speechBubbleController.FadeIn("tutorial.seasonal_event.ab02.collection2", speechBubbleShowLocation, SpeechBubbleArrowPosition.BottomLeft);

            return spotlightController.ShowAsync(spotlightPos, SeasonalTutorialConstants.SeasonalIconSize, true, false)
                .ContinueWith(() => InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand()).Execute())
                .ContinueWith(() =>
                {
                    SeasonalStateService.TrackSeasonAction(SeasonalStateService.ActionSource.Tutorial, string.Empty,
                        SeasonalTutorialConstants.TutorialStep.CollectionPointAck);
                    speechBubbleController.FadeOut();
                });
        }


        private IEnumerator ExplainTokenRequirements()
        {
            var progressBarRect = (RectTransform) SeasonalSetPopupController.SceneRoot.ProgressBarView.gameObject.transform;

            Vector2 spotlightPos = spotlightController.WorldToSpotlightPos(progressBarRect.position, SeasonalSetPopupController.SceneRoot.Canvas.worldCamera);

            var season = SeasonalStateService.CurrentSeason.Value;
            // The bubble amount is the token shortfall: with CurrencyNeeded 10 and 4 collected
            // items, the text gets 6. The text is already localized here, which is why
            // FadeInLocalized is used instead of FadeIn with a key.
            int tokenDifference = season.Config.CurrencyNeeded - season.CollectedIsoItems.Count;

            string text = LocalisationService.GetText("tutorial.seasonal_event.ab02.collection3","amount", tokenDifference);

            Vector3 speechBubbleShowLocation = progressBarRect.position + SeasonalTutorialConstants.SeasonalRequirementsOffset;
            speechBubbleController.FadeInLocalized(text, speechBubbleShowLocation, SpeechBubbleArrowPosition.TopRight);

            // This uses Move rather than ShowAsync because the spotlight is still showing from
            // ExplainSeasonalTokens. ShowPrize and ShowBeagles do the same.
            return spotlightController.Move(spotlightPos, SeasonalTutorialConstants.SeasonalProgressBarSize)
                .ContinueWith(() => InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand()).Execute())
                .ContinueWith(() =>
                {
                    SeasonalStateService.TrackSeasonAction(SeasonalStateService.ActionSource.Tutorial, string.Empty,
                        SeasonalTutorialConstants.TutorialStep.EarnMorePointsAck);
                    speechBubbleController.FadeOut();
                });
        }

        private IEnumerator ShowPrize()
        {
            var rectTransform = (RectTransform) SeasonalSetPopupController.SceneRoot.CenterPieceImage.transform;

            Vector3 speechBubbleShowLocation = rectTransform.position + SeasonalTutorialConstants.SeasonalPrizeOffset;

            Vector2 spotlightPos = spotlightController.WorldToSpotlightPos(rectTransform.position, SeasonalSetPopupController.SceneRoot.Canvas.worldCamera);

            speechBubbleController.FadeIn("tutorial.seasonal_event.ab02.collection4", speechBubbleShowLocation, SpeechBubbleArrowPosition.TopRight);

            return spotlightController.Move(spotlightPos, SeasonalTutorialConstants.SeasonalPrizeSize)
                .ContinueWith(() => InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand()).Execute())
                .ContinueWith(() =>
                {
                    SeasonalStateService.TrackSeasonAction(SeasonalStateService.ActionSource.Tutorial, string.Empty,
                        SeasonalTutorialConstants.TutorialStep.UniqueCentrepieceAck);
                    speechBubbleController.FadeOut();
                });
        }

        private IEnumerator ShowBeagles()
        {
            UnityEngine.UI.Image showButtonImage = SeasonalSetPopupController.GetTutorialCardButtonImage();
            var itemCardRectTransform = SeasonalSetPopupController.GetTutorialItemCard();

            // The bubble is anchored to the parent of the card button image, while the spotlight
            // centres on the card itself.
            Vector3 speechBubbleShowLocation = showButtonImage.transform.parent.position + SeasonalTutorialConstants.SeasonalCardButtonOffset;

            Vector2 spotlightPos = spotlightController.WorldToSpotlightPos(itemCardRectTransform.position, SeasonalSetPopupController.SceneRoot.Canvas.worldCamera);

            SpriteEffectFactory.AddButtonHighlight(showButtonImage.gameObject);
            speechBubbleController.FadeIn("tutorial.seasonal_event.ab02.collection5", speechBubbleShowLocation, SpeechBubbleArrowPosition.BottomLeft);
            return spotlightController.Move(spotlightPos, SeasonalTutorialConstants.SeasonalCardSize)
                .ContinueWith(() => InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand(itemCardRectTransform, itemCardRectTransform.GetComponentInChildren<Animator>())).Execute())
                .ContinueWith(() =>
                {
                    SeasonalStateService.TrackSeasonAction(SeasonalStateService.ActionSource.Tutorial, string.Empty,
                        SeasonalTutorialConstants.TutorialStep.BeagleTapShow);
                    SpriteEffectFactory.RemoveButtonHighlight(showButtonImage.gameObject);
                    speechBubbleController.FadeOut();
                    // The spotlight is hidden here because the next step, OpenShop, closes the
                    // popup it points into.
                    return spotlightController.HideAsync();
                });
        }

        private IEnumerator OpenShop()
        {
            // The HudGroupType.None set in Execute applies when this close happens.
            SeasonalSetPopupController.Close();
            return InjectionService.Inject<ShowFunnelShopCommand>(new ShowFunnelShopCommand("608")).Execute();
        }

        private IEnumerator GiveawayDiamonds()
        {
            const string dialogCharacter = "mrs_talbot";
            const string dialogMood = "happy";

            GenericPopupSettings popupSettings = new GenericPopupSettings
            {
                TitleText = LocalisationService.GetText("tutorial.seasonal_event.ab02.collection6.headline"),
                MessageText = LocalisationService.GetText("tutorial.seasonal_event.ab02.collection6.desc"),
                ButtonText = LocalisationService.GetText("tutorial.seasonal_event.ab02.collection6.claim_button","icon_diamonds", TextMeshProConstants.Diamonds.ToFormattedString(string.Empty),"amount", tutorialItem.Cost.Amount),
                CharacterId = dialogCharacter,
                CharacterMood = dialogMood,
                EnabledButtons = GenericPopupButtons.Confirm,
                Color = GenericPopupButtonColor.Blue,
                ButtonHighlight = true
            };

            return PopupLoader.ForceLoad<GenericPopupRoot, GenericPopupController>(true)
                .ContinueWith(controller =>
                {
                    // Sets the popup canvas one above the touch overlay's canvas, so the popup
                    // draws over it. This needs a TouchOverlayController to be loaded already.
                    controller.SceneRoot.Canvas.sortingOrder = SceneLoader.GetLoadedController<TouchOverlayController>().SceneRoot.Canvas.sortingOrder + 1;
                    return controller.Display(null, popupSettings);
                })
                .ContinueWith(clickResult =>
                {
                    SeasonalStateService.TrackSeasonAction(SeasonalStateService.ActionSource.Tutorial, string.Empty, SeasonalTutorialConstants.TutorialStep.ClaimDiamondGift);
                    // The currency grant and the tutorial step update run inside the callback
                    // handed to Save, not after it.
                    GameStateService.Save(() =>
                    {
                        CurrencyStateService.AddCurrency(tutorialItem.Cost);
                        InjectionService.Inject<UpdateTutorialStepCommand>(new UpdateTutorialStepCommand(string.Empty)).Execute();
                    });
                    // The step ends only when the resource fly animation from SpawnDoobers
                    // finishes.
                    return SpawnDoobers();
                });
	    }

        private IEnumerator WaitForBuyingBeagles()
        {
            // The cast expects the shop card focused by the shop that OpenShop opened to be a
            // DefaultShopCard.
            var shopCardView = (DefaultShopCard) ShopPopupController.GetCurrentFocusedShopCardView();
            SpriteEffectFactory.AddButtonHighlight(shopCardView.DiamondsButton.gameObject);

            // The centre of the spotlight canvas: a 1080x1920 canvas gives (540, 960).
            Vector2 centerPos = spotlightController.SceneRoot.CanvasRect.rect.size * 0.5f;

            int sorting = spotlightController.SceneRoot.Canvas.sortingOrder;

            spotlightController.SceneRoot.Canvas.sortingOrder = ShopPopupController.SceneRoot.Canvas.sortingOrder + 1;

            return spotlightController.ShowAsync(centerPos, SeasonalTutorialConstants.ShopCardSize, true, false)
                .ContinueWith(() => InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand(shopCardView.GetComponent<RectTransform>(), shopCardView.DiamondsButton.animator))
                    .Execute())
                .ContinueWith(() =>
                {
                    SeasonalStateService.TrackSeasonAction(SeasonalStateService.ActionSource.Tutorial, string.Empty, SeasonalTutorialConstants.TutorialStep.BeagleTapPurchase);
                    SpriteEffectFactory.RemoveButtonHighlight(shopCardView.DiamondsButton.gameObject);
                    spotlightController.Hide(false);
                    spotlightController.SceneRoot.Canvas.sortingOrder = sorting;

                    // Placement starts at tutorialItemPos before the shop closes. Hiding the
                    // cancel button leaves confirm as the only way out, and FinalizeTutorial shows
                    // it again.
                    InjectionService.Inject<EnterPlacementIsoItemCommand>(new EnterPlacementIsoItemCommand(tutorialItem, tutorialItemPos)).Execute();
                    IslandContextMenuController.SceneRoot.PlacementView.CancelButton.gameObject.SetActive(false);
                    SpriteEffectFactory.AddButtonHighlight(IslandContextMenuController.SceneRoot.PlacementView.ConfirmButtonGlowImage.gameObject);

                    ShopPopupController.Close(true);
                });
        }

        private IEnumerator WaitForPlacingBeagles()
        {
            return Coroutines.Coroutines.Yield(AwaitConstants.WaitHalfSecond)
                .ContinueWith(
                    () => InjectionService.Inject<AwaitTouchCommand>(
                        new AwaitTouchCommand(IslandContextMenuController.SceneRoot.PlacementView.ConfirmButton)).Execute())
                .ContinueWith(() =>
                {
                    SpriteEffectFactory.RemoveButtonHighlight(IslandContextMenuController.SceneRoot.PlacementView
                        .ConfirmButtonGlowImage.gameObject);
                    SeasonalStateService.TrackSeasonAction(SeasonalStateService.ActionSource.Tutorial, string.Empty,
                        SeasonalTutorialConstants.TutorialStep.BeaglePlaceIso);
                    IslandContextMenuController.SceneRoot.PlacementView.ConfirmButton.onClick.Invoke();

                    return WaitForDoobersFinished();
                });
		}

        private IEnumerator WaitForDoobersFinished()
        {
            // Raises the flag, then checks it once per frame. The chain moves on only when other
            // code sets it back to false; otherwise the loop never ends.
            TutorialStateService.ContinueWithSeasonalTutorial = true;
            while (TutorialStateService.ContinueWithSeasonalTutorial) yield return null;
        }

        private IEnumerator ExplainSeasonalProgress()
        {
            var showButton = (RectTransform) IslandUIController.SceneRoot.SeasonalButton.transform;

            Vector3 speechBubbleShowLocation = showButton.position + SeasonalTutorialConstants.SeasonalButtonOffset;
            Vector2 spotlightPos = spotlightController.WorldToSpotlightPos(showButton.position,
                SeasonalSetPopupController.SceneRoot.Canvas.worldCamera);

            speechBubbleController.FadeIn("tutorial.seasonal_event.ab02.collection7", speechBubbleShowLocation, SpeechBubbleArrowPosition.BottomLeft);
            // Again the spotlight is twice the button's size. The touch is tied to the island UI's
            // seasonal button.
            return spotlightController.ShowAsync(spotlightPos, showButton.sizeDelta * 2, true, false)
                .ContinueWith(() => InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand(IslandUIController.SceneRoot.SeasonalButton.Button)).Execute())
                .ContinueWith(() =>
                {
                    SeasonalStateService.TrackSeasonAction(SeasonalStateService.ActionSource.Tutorial, string.Empty,
                        SeasonalTutorialConstants.TutorialStep.TutorialFinished);
                    speechBubbleController.FadeOut();
                    return spotlightController.HideAsync();
                })
                .ContinueWith(() =>
                {
                    // Fires the seasonal button's click only after the spotlight has fully hidden.
                    IslandUIController.SceneRoot.SeasonalButton.Button.onClick.Invoke();
                });
        }

        /// <summary>
        /// Runs last. It reverses Execute's HUD and back-button changes and the cancel-button hide
        /// from WaitForBuyingBeagles.
        /// </summary>
        private void FinalizeTutorial()
        {
            SeasonalSetPopupController.ShowHudWhenClosing(HudGroupType.Island);
            EnableBackButton();
            IslandContextMenuController.SceneRoot.PlacementView.CancelButton.gameObject.SetActive(true);
        }

		private IEnumerator SpawnDoobers()
		{
			// The shop canvas order is read while the shop is still open, since
			// WaitForBuyingBeagles closes it later.
			int sortingorder = ShopPopupController.SceneRoot.Canvas.sortingOrder;
			var resource = tutorialItem.Cost.ToDooberResource();

			// The type comes from converting the cost, and the amount is the same cost amount that
			// GiveawayDiamonds grants.
			DooberResource bubbleResource = new DooberResource()
			{
				Type = resource.Type,
				Amount = tutorialItem.Cost.Amount
			};

			// Flies from the screen centre toward the resource display, blocking input during the
			// flight. A 1920x1080 screen gives a start of (960, 540).
			DooberFlyConfig flyConfig = new DooberFlyConfig
			{
				Direction = DooberFlyDirection.ToResource,
				Resource = bubbleResource,
				ScreenPos =
					new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height) *
					0.5f,
				SortingOrder = sortingorder,
				ShowFlourish = true,
				BlockInput = true
			};

			return InjectionService.Inject<ResourceDooberFlyCommand>(
				new ResourceDooberFlyCommand(bubbleResource.Type, flyConfig)).Execute();
        }

        /// <summary>
        /// The service is disabled before it is locked. EnableBackButton unlocks before enabling,
        /// which mirrors this order.
        /// </summary>
        private void DisableBackButton()
        {
            BackButtonService.Disable();
            BackButtonService.IsLocked = true;
        }

        private void EnableBackButton()
        {
            BackButtonService.IsLocked = false;
            BackButtonService.Enable();
        }
	}
}
