/*
 * Runs a two-part guided tutorial for visiting friends, and a tutorial state flag picks which part
 * runs. On the home island, Init loads the spotlight and speech-bubble scenes, creates a shrub,
 * and makes the player clear it. It then focuses the boat and opens the friends list, where
 * tapping visit sets the flag and loads a friend's island. When the command runs with the flag
 * set, InitOnFriendsIsland clears it and guides placing a shrub and pressing the next-friend
 * button. Each step is a coroutine chained with ContinueWith, and later steps rely on the
 * spotlight, speech-bubble and shrub fields filled by earlier ones.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
	/// <summary>
	/// Every [Inject] property has a public setter and a private getter, so the dependency can be
	/// filled from outside but only read inside the command.
	/// </summary>
	public class StartVisitFriendsTutorialCommand : ICommand
	{
		[Inject]
		public IBackButtonService BackButtonService { private get; set; }

		[Inject]
		public HudController HudController { private get; set; }

		[Inject]
		public SocialFriendsService SocialFriendsService { private get; set; }

		[Inject]
		public IGameStateService GameStateService { private get; set; }

		[Inject]
		public IsoItemViewFactory IsoItemViewFactory { private get; set; }

		[Inject]
		public GridMap GridMap { private get; set; }

		[Inject]
		public IsoItemConfigService IsoItemConfigService { private get; set; }

		[Inject]
		public IslandIsometryController IslandIsometryController { private get; set; }

		[Inject]
		public IslandMovementController IslandMovementController { private get; set; }

		[Inject]
		public VisitFriendsStateService VisitFriendsStateService { private get; set; }

		[Inject]
		public TutorialStateService TutorialStateService { private get; set; }

		[Inject]
		public IslandContextMenuController IslandContextMenuController { private get; set; }

		[Inject]
		public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

		[Inject]
		public IsoItemStateService IsoItemStateService { private get; set; }

		[Inject]
		public IslandTooltipsController IslandTooltipsController { private get; set; }

		[Inject]
		public SelectionViewController SelectionViewController { private get; set; }

		[Inject]
		public AccomplishmentsStateService AccomplishmentsStateService { private get; set; }

		[Inject]
		public InjectionService InjectionService { private get; set; }

		[Inject]
		public SceneLoader SceneLoader { private get; set; }

		[Inject]
		public PopupLoader PopupLoader { private get; set; }

		[Inject]
		public FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }

		[Inject]
		public ITrackingService TrackingService { private get; set; }

		/// <summary>
		/// Set only by the two-argument constructor and read only by CreateShrub, which runs only
		/// on the home-island path; the parameterless constructor leaves it at its default.
		/// </summary>
		private readonly IsoItemConfig shrubConfig;
		private readonly IntVector shrubPosition;
		/// <summary>
		/// Filled at the start of Init and written as the sender of the tutorial shrub in
		/// CreateShrub.
		/// </summary>
		private string defaultSenderId;
		/// <summary>
		/// Assigned by the Init chain after the friends load finishes, then handed to the friends
		/// list popup in ShowVisitFriendsPopup.
		/// </summary>
		private IEnumerable<ISocialUser> tutorialFriends;
		/// <summary>
		/// Assigned inside the GameStateService.Save callback in CreateShrub. CreateAndFocusShrub
		/// reads it right after CreateShrub returns, so it depends on that callback having already
		/// run.
		/// </summary>
		private IsoItemViewController shrubViewController;
		private SpotlightController spotlightController;
		private SpeechBubbleController speechbubbleController;
		/// <summary>
		/// Stays null when no boat tooltip is active. Cleanup still passes it to
		/// RemoveButtonHighlight.
		/// </summary>
		private GameObject boatFriendsAvailableButton;
		/// <summary>
		/// Kept only so CiSkipTutorial can dispose it and stop the running home-island chain.
		/// </summary>
		private Future tutorialFuture;
		/// <summary>
		/// Created only in the CI environment and disposed in Cleanup, so outside CI it stays null.
		/// </summary>
		private TouchOverlayCiSkipCommand ciSkipCommand;

		public StartVisitFriendsTutorialCommand()
		{
		}

		public StartVisitFriendsTutorialCommand(IsoItemConfig shrubConfig, IntVector shrubPosition)
		{
			this.shrubConfig = shrubConfig;
			this.shrubPosition = shrubPosition;
		}

		public void Execute()
		{
			// ShowVisitFriendsPopup sets this flag just before loading the friend's island, so the
			// next run of the command takes the friends-island branch.
			if (TutorialStateService.LoadVisitFriendTutorialOnRemoteIsland)
			{
				// The future of this branch is not stored, so the CI skip below applies only to
				// the home-island tutorial.
				InitOnFriendsIsland().StartAndCatch();
			}
			else
			{
				if (AppEnvironment.GetCurrent() == AppEnvironment.CI)
				{
					// The skip command receives CiSkipTutorial as its callback, which lets CI runs
					// bypass the guided steps.
					ciSkipCommand =
						InjectionService.Inject<TouchOverlayCiSkipCommand>(new TouchOverlayCiSkipCommand(CiSkipTutorial));
					ciSkipCommand.Execute();
				}

				tutorialFuture = Init().StartAndCatch();
			}
		}

		private IEnumerator Init()
		{
			defaultSenderId = SocialUserFactory.GetTutorialNpcSbsId();
			HudController.Display(HudGroupType.Funnel);
			// Hides the clear-shrubs close button so the menu can't be dismissed mid-tutorial.
			// Cleanup shows it again.
			IslandContextMenuController.SceneRoot.ClearShrubsView.CloseButton.gameObject.SetActive(false);

			IslandContextMenuController.SceneRoot.ClearShrubsView.ClearButton.ShowHighlight();
			// The boat tooltip may not be shown, so the highlight is added only when one is found.
			VisitFriendsBoatTooltipView visitFriendsBoatTooltipView =
				IslandTooltipsController.GetActiveTooltips<VisitFriendsBoatTooltipView>().FirstOrDefault();
			if (visitFriendsBoatTooltipView != null)
			{
				boatFriendsAvailableButton = visitFriendsBoatTooltipView.BackgroundButton.gameObject;
				SpriteEffectFactory.AddButtonHighlight(boatFriendsAvailableButton);
			}

			// PrepareTutorial must come first because every later step uses the spotlight and
			// speech-bubble controllers it assigns. Friends are loaded before StartTutorial
			// because the popup at its end needs tutorialFriends. Cleanup runs last to undo the
			// touch block, the back-button lock and the menu changes.
			return PrepareTutorial(SpeechBubbleAdvisor.MrsTalbot)
					.ContinueWith(() => InjectionService.Inject<BlockTouchCommand>(new BlockTouchCommand()).Execute())
					.ContinueWith(() => InjectionService.Inject<HideHudCommand>(new HideHudCommand()).Execute())
					.ContinueWith(() => SocialFriendsService.LoadFriendsForTutorialAsync())
					.ContinueWith((IEnumerable<ISocialUser> friends) => tutorialFriends = friends)
					.ContinueWith(() => StartTutorial())
					.ContinueWith(() => Cleanup())
				;
		}

		/// <summary>
		/// Initializes the tutorial when players visit their prepared friends island.
		/// </summary>
		private IEnumerator InitOnFriendsIsland()
		{
			// Cleared first so that any later run of the command falls back to the home-island
			// branch.
			TutorialStateService.LoadVisitFriendTutorialOnRemoteIsland = false;
			// The zoom below takes a duration of zero, so the camera starts at the fixed position
			// and zoom without animation.
			IslandMovementController.SetCameraPosition(VisitFriendsTutorialConstants.JacksIslandCameraStartPosition);
			IslandIsometryController.Zoom(VisitFriendsTutorialConstants.JacksIslandCameraStartZoom, 0.0f);

			// No Cleanup follows this chain. Hide inside ContinueTutorial is what unblocks touch
			// and re-enables the back button on this path.
			return PrepareTutorial(SpeechBubbleAdvisor.Jack)
					.ContinueWith(() => InjectionService.Inject<BlockTouchCommand>(new BlockTouchCommand()).Execute())
					.ContinueWith(() => InjectionService.Inject<HideHudCommand>(new HideHudCommand()).Execute())
					.ContinueWith(() => ContinueTutorial())
				;
		}

		/// <summary>
		/// Both scenes load additively and one after the other. The controller fields are assigned
		/// in continuations, so they are set only once this coroutine has run.
		/// </summary>
		private IEnumerator PrepareTutorial(SpeechBubbleAdvisor icon)
		{
			DisableBackButton();

			InjectionService.Inject<HideIslandUICommand>(new HideIslandUICommand()).Execute();
			return SceneLoader.Load<SpotlightController>(typeof(SpotlightRoot), LoadSceneMode.Additive, true)
					.ContinueWith((SpotlightController controller) => spotlightController = controller)
					.ContinueWith(() => SceneLoader.Load<SpeechBubbleController>(typeof(SpeechBubbleRoot), LoadSceneMode.Additive, true))
					.ContinueWith((SpeechBubbleController controller) =>
					{
						speechbubbleController = controller;
						speechbubbleController.SetIcon(icon);
					})
				;
		}

		/// <summary>
		/// CreateAndFocusShrub yields the speech-bubble position it computed, and that position is
		/// passed on so the second bubble appears at the same spot.
		/// </summary>
		private IEnumerator StartTutorial()
		{
			return CreateAndFocusShrub()
					.ContinueWith(shrubSpeechbubblePos => SelectAndClearShrub(shrubSpeechbubblePos))
					.ContinueWith(() => FocusBoat())
					.ContinueWith(() => ShowVisitFriendsPopup())
				;
		}

		/// <summary>
		/// The last continuation starts a separate coroutine and does not return it, so this chain
		/// ends as soon as that coroutine is started. The placement wait is cancelled through a
		/// token made from the friends-island UI root's GameObject.
		/// </summary>
		private IEnumerator ContinueTutorial()
		{
			return FocusFreeLocation()
					.ContinueWith(() => OpenShrubShop())
					.ContinueWith(() => Hide())
					.ContinueWith(() =>
					{
						FriendsIslandUIRoot friendsIslandUiRoot = SceneLoader.GetLoadedController<FriendsIslandUIController>().SceneRoot;
						// Queues a friends reload to run once an IslandController scene controller
						// is available.
						PrepareFriendsListReload();
						WaitForShrubPlacement()
								.ContinueWith(() => WaitForLoyaltyBonus())
								.ContinueWith(() => IntroduceNextButton(friendsIslandUiRoot))
								.StartAndCatch(GameObjectCancelation.CreateCancelationToken(friendsIslandUiRoot.gameObject));
					})
				;
		}

		/// <summary>
		/// The final continuation returns shrubSpeechbubblePos as the value of the whole chain.
		/// </summary>
		private IEnumerator<Vector3> CreateAndFocusShrub()
		{
			CreateShrub();

			SpriteEffectFactory.AddIsoItemHighlight(shrubViewController.View.Item.gameObject);

			Vector3 shrubPos = shrubViewController.GetViewCenterPosition();
			// Starts at zero and is overwritten inside a later continuation. The closure captures
			// the variable, so the last continuation returns the updated value.
			Vector3 shrubSpeechbubblePos = new Vector3();

			// Passing false for zoomOut starts the zoom without waiting and waits only for the
			// camera to centre on the shrub.
			return FocusOnPosition(shrubViewController.GetViewCenterPosition(), false, VisitFriendsTutorialConstants.ZoomNormalised)
					.ContinueWith(() =>
					{
						Vector2 spotlightPos =
							spotlightController.WorldToSpotlightPos(shrubPos, this.IslandIsometryController.SceneRoot.IsoCamera);
						return spotlightController.ShowAsync(
								spotlightPos, VisitFriendsTutorialConstants.ShrubSpotlightSize, true);
					})
					.ContinueWith(() =>
					{
						shrubSpeechbubblePos = speechbubbleController.SceneRoot.Canvas.WorldToCanvasWorldSpace(shrubPos,
								this.IslandIsometryController.SceneRoot.IsoCamera)
						                       + VisitFriendsTutorialConstants.ShrubSpeechbubbleOffset;
						speechbubbleController.FadeIn("tutorial.visit_friends.island1", shrubSpeechbubblePos,
							SpeechBubbleArrowPosition.BottomLeft);
					})
					.ContinueWith(() => InjectionService.Inject<AwaitTouchCommand>(
							new AwaitTouchCommand(shrubViewController.View.Item.bounds, this.IslandIsometryController.SceneRoot.IsoCamera))
							.Execute()
					)
					.ContinueWith(() => shrubSpeechbubblePos)
				;
		}

		private IEnumerator SelectAndClearShrub(Vector3 shrubSpeechbubblePos)
		{
			spotlightController.Hide(false);
			InjectionService.Inject<SelectionCommand>(new SelectionCommand(shrubViewController.IsoItem)).Execute();
			// Hides the visit button so clearing is the only action offered. Cleanup shows it
			// again.
			IslandContextMenuController.SceneRoot.ClearShrubsView.VisitButton.gameObject.SetActive(false);
			speechbubbleController.SetIcon(SpeechBubbleAdvisor.Jack);
			speechbubbleController.FadeIn("tutorial.visit_friends.island2", shrubSpeechbubblePos,
				SpeechBubbleArrowPosition.BottomLeft);

			// The half-second delay comes before the wait for a tap on the clear button.
			return Coroutines.Coroutines.Yield(AwaitConstants.WaitHalfSecond)
					.ContinueWith(() =>
							InjectionService.Inject<AwaitTouchCommand>(
									new AwaitTouchCommand(IslandContextMenuController.SceneRoot.ClearShrubsView.ClearButton)).Execute()
					)
					.ContinueWith(() =>
					{
						// The shrub is marked received, cleared, and the tutorial flagged as seen
						// inside one save callback, then a forced save follows. As a result, the
						// tutorial counts as seen even if the later steps never finish.
						GameStateService.Save(() =>
						{
							VisitFriendsStateService.MarkShrubReceived();
							InjectionService.Inject<VisitFriendsTutorialClearShrubCommand>(
									new VisitFriendsTutorialClearShrubCommand(shrubViewController.IsoItem)).Execute();
							TutorialStateService.SetHasSeenVisitingFriendsTutorial();
						});
						GameStateService.ForceSaveGameState();

						InjectionService.Inject<HideIslandUICommand>(new HideIslandUICommand()).Execute();
						speechbubbleController.FadeOut();
						Track(VisitFriendsFunnelTrackingStep.ClearShrub);

						// Returning the two-second wait delays FocusBoat until the clear has had
						// that time to play.
						return AwaitConstants.WaitTwoSeconds;
					})
				;
		}

		private IEnumerator FocusBoat()
		{
			// The boat is looked up by the config id "visit_friends" among the player's items, and
			// the first match is used.
			IsoItemState visitFriendBoatState =
				IsoItemStateService.PlayerIsoItems.FindWithConfigId("visit_friends").FirstOrDefault();
			IsoItemViewController visitFriendsBoatViewController =
				IsoItemViewControllerService.GetViewController(visitFriendBoatState);
			Vector3 boatPos = visitFriendsBoatViewController.GetViewCenterPosition();
			Bounds boatBounds =
				(visitFriendsBoatViewController.View as IsometryVisitFriendsBoatView).Boat.bounds;
			// increase bounds size for easier tap selection
			boatBounds.size *= 2.0f;
			// Passing true for zoomOut waits for the camera to centre on the boat and then waits
			// for the zoom.
			return FocusOnPosition(boatPos, true, VisitFriendsTutorialConstants.ZoomNormalisedBoat)
					.ContinueWith(() =>
					{
						// The spotlight is shifted by BoatSpotlightOffset from the boat's centre,
						// while the tap area uses the boat bounds doubled above.
						Vector2 spotlightPos =
							spotlightController.WorldToSpotlightPos(boatPos, this.IslandIsometryController.SceneRoot.IsoCamera) +
							VisitFriendsTutorialConstants.BoatSpotlightOffset;
						return spotlightController.ShowAsync(spotlightPos, VisitFriendsTutorialConstants.BoatSpotlightSize);
					})
					.ContinueWith(() =>
					{
						Vector3 speechbubblePos = speechbubbleController.SceneRoot.Canvas.WorldToCanvasWorldSpace(boatPos,
							                          this.IslandIsometryController.SceneRoot.IsoCamera)
						                          + VisitFriendsTutorialConstants.BoatSpeechbubbleOffset;
						speechbubbleController.FadeIn("tutorial.visit_friends.island3", speechbubblePos,
							SpeechBubbleArrowPosition.None);
					})
					.ContinueWith(() => InjectionService.Inject<AwaitTouchCommand>(
							new AwaitTouchCommand(boatBounds, this.IslandIsometryController.SceneRoot.IsoCamera))
							.Execute()
					)
					.ContinueWith(() =>
					{
						spotlightController.Hide(false);
						speechbubbleController.FadeOut();
					});
		}

		private IEnumerator ShowVisitFriendsPopup()
		{
			Track(VisitFriendsFunnelTrackingStep.TapOnBoat);
			// These locals are filled by earlier continuations and read by later ones through
			// their closures.
			FriendsListPopupController popupController = null;
			ProfileCardViewController profileCardViewController = null;
			return HudController.Hide(false).Await()
					.ContinueWith(() => PopupLoader.ForceLoad<FriendsListPopupRoot, FriendsListPopupController>(true))
					.ContinueWith(controller =>
					{
						popupController = controller;
						return controller.InitForTutorial(tutorialFriends);
					})
					.ContinueWith(() =>
					{
						// The tutorial user's profile card supplies both the visit button to wait
						// on and the user id to load.
						profileCardViewController = popupController.GetTutorialSocialUser();
						return InjectionService.Inject<AwaitTouchCommand>(
								new AwaitTouchCommand(profileCardViewController.View.VisitButton)).Execute();
					})
					.ContinueWith(() =>
					{
						// Set before the island load starts so that the command run on the
						// friend's island takes InitOnFriendsIsland.
						TutorialStateService.LoadVisitFriendTutorialOnRemoteIsland = true;
						Track(VisitFriendsFunnelTrackingStep.VisitJack);
						popupController.CloseAndLoadFriendsIsland(profileCardViewController.SocialUser.GetSbsUserId());
					})
				;
		}

		private IEnumerator FocusFreeLocation()
		{
			// Started without waiting, using a zero position and zero size.
			Coroutines.Coroutines.Start(spotlightController.ShowAsync(Vector2.zero, Vector2.zero, false));
			// The bubble is placed at its root's position minus the boat bubble offset.
			Vector3 fadeInPos = speechbubbleController.SceneRoot.RectTransform.position -
			                    VisitFriendsTutorialConstants.BoatSpeechbubbleOffset;
			speechbubbleController.FadeIn("tutorial.visit_friends_place1", fadeInPos, SpeechBubbleArrowPosition.None);
			speechbubbleController.ShowTabToContinue();

			// This is the offset from the first building-size transform to the centre of its first
			// tile renderer. For example, a transform at (0,0,0) with tile bounds centred at
			// (0,0.5,0) gives (0,0.5,0), which is added to the grid position of ShrubFreePlace.
			Vector3 spriteCenterOffset =
				this.IslandIsometryController.SceneRoot.SelectionView.BuildingSizes[0].TileRenderers[0].bounds.center -
				this.IslandIsometryController.SceneRoot.SelectionView.BuildingSizes[0].transform.position;
			Vector3 emptySpotPos = Grid.GridToWorldPosition(VisitFriendsTutorialConstants.ShrubFreePlace) +
			                       spriteCenterOffset;
			// An AwaitTouchCommand built without a target waits for any tap, which acts as the
			// tap-to-continue.
			return InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand()).Execute()
					.ContinueWith(() => speechbubbleController.FadeOut())
					.ContinueWith(() => FocusOnPosition(emptySpotPos + VisitFriendsTutorialConstants.ShrubCameraPositionOffset, false,
						VisitFriendsTutorialConstants.ZoomNormalised))
					.ContinueWith(() =>
					{
						Vector2 spotlightPos = spotlightController.WorldToSpotlightPos(emptySpotPos,
							this.IslandIsometryController.SceneRoot.IsoCamera);
						return spotlightController.ShowAsync(spotlightPos,
							VisitFriendsTutorialConstants.ShrubSpotlightSize, true);
					})
					.ContinueWith(() =>
					{
						// Selects a single empty tile at ShrubFreePlace, using a given size,
						// sorting order and colour.
						this.SelectionViewController.SelectEmptyTileForTutorial(VisitFriendsTutorialConstants.ShrubFreePlace, 1,
							VisitFriendsTutorialConstants.EmptyTileSortingOrder, VisitFriendsTutorialConstants.EmptyTileColor);
						Vector3 shrubSpeechbubblePos = speechbubbleController.SceneRoot.Canvas.WorldToCanvasWorldSpace(emptySpotPos,
							                               this.IslandIsometryController.SceneRoot.IsoCamera)
						                               + VisitFriendsTutorialConstants.ShrubSpeechbubbleOffset;
						speechbubbleController.FadeIn("tutorial.visit_friends_place2a",
								shrubSpeechbubblePos + VisitFriendsTutorialConstants.ShrubSpotSpeecbubbleOffset,
								SpeechBubbleArrowPosition.TopRight);
					})
					.ContinueWith(() => InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand()).Execute());
		}

		private IEnumerator OpenShrubShop()
		{
			// The tile selected in FocusFreeLocation is cleared before the friends-island UI is
			// shown.
			this.SelectionViewController.Deselect();
			InjectionService.Inject<DisplayFriendsIslandUICommand>(new DisplayFriendsIslandUICommand()).Execute();
			InjectionService.Inject<ShowIslandUICommand>(new ShowIslandUICommand()).Execute();

			FriendsIslandUIRoot friendsIslandUiRoot = SceneLoader.GetLoadedController<FriendsIslandUIController>().SceneRoot;
			// The shop button lives on a UI canvas, so its position is converted with the canvas
			// camera rather than the iso camera.
			Vector2 shrubShopButtonSpotlightPos = spotlightController.WorldToSpotlightPos(
				friendsIslandUiRoot.ShrubShopButtonRect.transform.position, friendsIslandUiRoot.Canvas.worldCamera);
			Vector3 speechbubblePos = friendsIslandUiRoot.ShrubShopButtonRect.transform.position +
			                          VisitFriendsTutorialConstants.ShrubShopSpeechbubbleOffset;
			speechbubbleController.FadeIn("tutorial.visit_friends_place2b", speechbubblePos,
				SpeechBubbleArrowPosition.BottomLeft);
			return spotlightController.ShowAsync(shrubShopButtonSpotlightPos,
						VisitFriendsTutorialConstants.ShrubSpotlightSize, true)
					.ContinueWith(() => InjectionService.Inject<AwaitTouchCommand>(
							new AwaitTouchCommand(friendsIslandUiRoot.ShrubShopButtonRect)).Execute())
					.ContinueWith(() =>
					{
						speechbubbleController.FadeOut();
						spotlightController.Hide(true);
					})
					.ContinueWith(() => InjectionService.Inject<OpenShrubShopCommand>(new OpenShrubShopCommand()).Execute())
				;
		}

		private void PrepareFriendsListReload()
		{
			// Waits until an IslandController scene controller exists, then resets and reloads the
			// friends list. Any error from this chain is discarded by the empty Catch.
			Coroutines.Coroutines.Start(InjectionService.Inject<WaitForSceneControllerCommand>(
						new WaitForSceneControllerCommand(typeof(IslandController))).Execute()
					.ContinueWith(() =>
					{
						SocialFriendsService.ResetFriends();
						SocialFriendsService.StartLoadingFriends();
					})
					.Catch(e => { }));
		}

		private IEnumerator WaitForShrubPlacement()
		{
			// The shrub counts as placed once the gifted-shrub total differs from its value at
			// start. For example, an old total of 3 keeps the loop yielding each frame until the
			// total reads 4, and then PlaceShrub is tracked.
			int oldTotalShrubs = AccomplishmentsStateService.GetTotalGiftedShrubs();
			while (AccomplishmentsStateService.GetTotalGiftedShrubs() == oldTotalShrubs)
			{
				yield return null;
			}

			Track(VisitFriendsFunnelTrackingStep.PlaceShrub);
		}

		private IEnumerator WaitForLoyaltyBonus()
		{
			// Pauses two seconds only when the shrub loyalty card feature is switched on, and
			// otherwise continues at once.
			return FeatureSwitchesConfigService.IsShrubLoyaltyCardEnabled()
				? Coroutines.Coroutines.Yield(AwaitConstants.WaitTwoSeconds)
				: Coroutines.Coroutines.Empty();
		}

		private IEnumerator IntroduceNextButton(FriendsIslandUIRoot friendsIslandUiRoot)
		{
			// Hide in ContinueTutorial released the back button and touch block, so both are
			// locked again for this last step.
			DisableBackButton();

			return InjectionService.Inject<BlockTouchCommand>(new BlockTouchCommand()).Execute()
					.ContinueWith(() =>
					{
						Vector2 buttonSpotlightPosition = spotlightController.WorldToSpotlightPos(
							friendsIslandUiRoot.VisitNextFriendButton.transform.position,
							friendsIslandUiRoot.Canvas.worldCamera);
						// The ShowAsync result is not returned, so the chain moves on without
						// waiting for the spotlight.
						spotlightController.ShowAsync(buttonSpotlightPosition, VisitFriendsTutorialConstants.ShrubSpotlightSize, true);
					})
					.ContinueWith(() =>
					{
						SpriteEffectFactory.AddButtonHighlight(friendsIslandUiRoot.VisitNextFriendHighlightImage.gameObject);
						Vector3 speechbubblePosition = speechbubbleController.SceneRoot.Canvas.WorldToCanvasWorldSpace(
							                               friendsIslandUiRoot.VisitNextFriendButton.transform.position,
							                               friendsIslandUiRoot.Canvas.worldCamera)
						                               + VisitFriendsTutorialConstants.NextFriendSpeecbubbleOffset;
						speechbubbleController.FadeIn("tutorial.visit_friends_place3", speechbubblePosition,
							SpeechBubbleArrowPosition.BottomRight);
					})
					.ContinueWith(() => InjectionService.Inject<AwaitTouchCommand>(
							new AwaitTouchCommand(friendsIslandUiRoot.VisitNextFriendButton)).Execute()
					)
					.ContinueWith(() =>
					{
						SpriteEffectFactory.RemoveButtonHighlight(friendsIslandUiRoot.VisitNextFriendHighlightImage.gameObject);
						// Runs the button's click listeners directly once the tap has been
						// awaited, so the next-friend action happens as the tutorial hands control
						// back.
						friendsIslandUiRoot.VisitNextFriendButton.onClick.Invoke();
						EnableBackButton();
					})
				;
		}

		/// <summary>
		/// With zoomOut the camera centres and then zooms, each step awaited in turn. Without it
		/// the zoom starts unawaited while only the centring is awaited. PanSpeed drives both
		/// motions.
		/// </summary>
		private IEnumerator FocusOnPosition(Vector3 pos, bool zoomOut, float zoomNormalized)
		{
			if (zoomOut)
			{
				return Coroutines.Coroutines.Yield(this.IslandMovementController.CenterAt(pos, VisitFriendsTutorialConstants.PanSpeed))
						.ContinueWith(() => this.IslandIsometryController.ZoomAsync(zoomNormalized,
							VisitFriendsTutorialConstants.PanSpeed))
					;
			}

			this.IslandIsometryController.Zoom(zoomNormalized, VisitFriendsTutorialConstants.PanSpeed);
			return Coroutines.Coroutines.Yield(this.IslandMovementController.CenterAt(pos, VisitFriendsTutorialConstants.PanSpeed));
		}

		/// <summary>
		/// The shrub is built from shrubConfig at shrubPosition, flagged as unseen, given level 1
		/// and the tutorial sender id, and placed on the grid map, all inside one save callback.
		/// </summary>
		private void CreateShrub()
		{
			GameStateService.Save(() =>
			{
				IsoItemState shrubState =
					IsoItemStateHelper.CreateIsoItemFromConfig(shrubConfig, shrubPosition, IsoItemConfigService);
				shrubState.wasSchrubSeen = false;

				shrubViewController = IsoItemViewFactory.Create(shrubState);
				shrubViewController.IsoItem.Level = (1);
				shrubViewController.IsoItem.SenderId = (defaultSenderId);
				this.GridMap.Place(shrubState);
			});
		}

		/// <summary>
		/// Undoes what Init and PrepareTutorial changed: the CI skip, the close and visit buttons,
		/// the highlights, the touch block and the back-button lock. It runs at the end of the home
		/// chain and from CiSkipTutorial.
		/// </summary>
		private void Cleanup()
		{
			ciSkipCommand.SafeDispose();
			IslandContextMenuController.SceneRoot.ClearShrubsView.CloseButton.gameObject.SetActive(true);
			IslandContextMenuController.SceneRoot.ClearShrubsView.VisitButton.gameObject.SetActive(true);
			IslandContextMenuController.SceneRoot.ClearShrubsView.ClearButton.RemoveHighlight();
			SpriteEffectFactory.RemoveButtonHighlight(boatFriendsAvailableButton);
			InjectionService.Inject<UnblockTouchCommand>(new UnblockTouchCommand()).Execute();
			EnableBackButton();
		}

		private void DisableBackButton()
		{
			BackButtonService.Disable();
			// BackButtonService.Disable currently reactivates back button directly at the end, so lock it
			BackButtonService.IsLocked = true;
		}

		private void EnableBackButton()
		{
			// BackButtonService.Enable fails to reactivate back button if BackButtonService.IsLocked, so unlock it first
			BackButtonService.IsLocked = false;
			BackButtonService.Enable();
		}

		private IEnumerator Hide()
		{
			speechbubbleController.FadeOut();
			return spotlightController.HideAsync()
					.ContinueWith(() =>
					{
						InjectionService.Inject<UnblockTouchCommand>(new UnblockTouchCommand()).Execute();
						EnableBackButton();
					})
				;
		}

		/// <summary>
		/// Disposing tutorialFuture stops the home chain first, so no further steps run after the
		/// manual teardown below. The tutorial is then saved as seen, and the island UI and HUD are
		/// restored.
		/// </summary>
		private void CiSkipTutorial()
		{
			tutorialFuture.SafeDispose();
			spotlightController.Hide(false);
			speechbubbleController.FadeOut();
			Cleanup();
			InjectionService.Inject<ShowIslandUICommand>(new ShowIslandUICommand()).Execute();
			InjectionService.Inject<DisplayHudCommand>(new DisplayHudCommand(HudGroupType.Island)).Execute();
			GameStateService.Save(() => TutorialStateService.SetHasSeenVisitingFriendsTutorial());
		}

	    /// <summary>
	    /// Each funnel step is sent as a "visit_friends" event with its funnel, step and step
	    /// index. Steps are tracked at ClearShrub, TapOnBoat, VisitJack and PlaceShrub.
	    /// </summary>
	    private void Track(VisitFriendsFunnelTrackingStep step)
	    {
	        var dict = new Dictionary<string,object>();
	        dict.SafeAdd("funnel", step.GetFunnel());
	        dict.SafeAdd("step", step.GetStep());
	        dict.SafeAdd("step_index", step.GetStepIndex());
	        TrackingService.Track("visit_friends", dict);
	    }
    }
}
