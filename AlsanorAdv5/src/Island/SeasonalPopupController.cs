/*
 * Drives the seasonal event popup. It fills texts, the progress bar, the countdown and the item
 * list from the current season's state, then opens either as a notification or as an overview.
 * Both public entry points run Init first, which disables scrolling while sprites and the list are
 * prepared. They then display the view, re-enable scrolling and wire the buttons, and the overview
 * path also animates progress after a short wait. A once-per-second schedule refreshes the
 * countdown until time runs out, and closing stops it, restores the HUD and hides the popup.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Adv5.Cutscene;
using Alsanor.Adv5.Island;
using Alsanor.Coroutines;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using SeasonalConfig = Alsanor.Adv5.Services.SeasonalConfig;
using SeasonalTutorialConstants = Alsanor.Adv5.Tutorial.SeasonalTutorialConstants;
using static Alsanor.Adv5.Services.SeasonalStateExtensions;

namespace Alsanor.Adv5.Island
{
	public class SeasonalPopupController : PopupSceneController<SeasonalPopupController, SeasonalPopupRoot>
	{
		/// <summary>
		/// Animator state names: ShowNotification plays the first and ShowOverview the second
		/// before displaying.
		/// </summary>
		private const string SeasonNotifyAnimationState = "seasonal_popup_notify";
		private const string SeasonOverviewAnimationState = "seasonal_popup_overview";
		/// <summary>
		/// Duration in seconds of both fill tweens and the countdown of the missing-amount text in
		/// UpdateProgress.
		/// </summary>
		private const float  ProgressFillSpeed = 0.5f;
		private const float  StringTweenSpeed = 0.5f;

		/// <summary>
		/// Hashed once so UnfoldSeasonalSet can set the trigger by id instead of by string.
		/// </summary>
		private static readonly int  SeasonUnfoldTrigger = Animator.StringToHash("unfold");

		/// <summary>
		/// Decides which action source OnCloseAction reports. Unfolding the set or opening as
		/// overview clears it.
		/// </summary>
		private bool                   showsNotification = true;
		private RectTransform          origin;
		private SeasonalState          seasonalState;
		/// <summary>
		/// Handle of the per-second countdown. Close, Dispose and an expired timer all dispose it.
		/// </summary>
		private IDisposable            scheduledSetDurationUpdate;
		/// <summary>
		/// Created by the first InitScrollList call and reused afterwards, which then only replaces
		/// its data.
		/// </summary>
		private SeasonalScrollListController scrollListController;
		/// <summary>
		/// Makes the colors, initial fills, cached amount and particle gradient apply once per
		/// controller, even if InitProgressBar runs again.
		/// </summary>
		private bool                   progressbarInitialized;
		/// <summary>
		/// Currency still missing. InitProgressBar sets it, and the tween in UpdateProgress counts
		/// it toward the current value while the text is rewritten.
		/// </summary>
		private int                    amountNeededCached;
		private string                 moreTextCached;
		/// <summary>
		/// If this stays UNDEFINED, Close restores the whole HUD instead of one group.
		/// </summary>
		private HudGroupType           hudGroupTypeWhenClosing;

		[Inject]
		public SeasonalStateService SeasonalStateService { private get; set; }
		[Inject]
		public IslandIsometryController IslandIsometryController { private get; set; }
		[Inject]
		public IsoItemConfigService IsoItemConfigService { private get; set; }
		[Inject]
		public HudController HudController { private get; set; }
		[Inject]
		public SeasonalSpriteRegistry SeasonalSpriteRegistry { private get; set; }
		[Inject]
		public IGameStateService GameStateService { private get; set; }
		[Inject]
		public TutorialStateService TutorialStateService { private get; set; }
		[Inject]
		public StorageStateService StorageStateService { private get; set; }
		
		/// <summary>
		/// Runs Init, shows the notification state, enables scrolling and adds listeners, in that
		/// order. No progress tween runs here, so the bar keeps the fills from InitProgressBar.
		/// </summary>
		public IEnumerator InitWithNotification(RectTransform origin)
			=> Init(origin)
				.ContinueWith(ShowNotification)
				.ContinueWith(delegate {
					bool enable = true;
					SceneRoot.ScrollList.enabled = enable;
					return enable;
				})
				.ContinueWith(AddListeners);

		/// <summary>
		/// Listeners are added only after the popup has displayed. Progress is animated after a
		/// further tenth-second wait, so the bar moves once the overview is visible.
		/// </summary>
		public IEnumerator InitWithOverview(RectTransform origin)
		{
			IEnumerator operation = Init(origin)
				.ContinueWith(ShowOverview)
				.ContinueWith(delegate {
					SceneRoot.ScrollList.enabled = true;
					AddListeners();
				});
			
			return operation.ContinueWith(() => AwaitConstants.WaitTenthSecond)
				.ContinueWith(UpdateProgress);
		}

		/// <summary>
		/// The body has no yield, so the steps before the return run immediately on call. Only the
		/// chained steps wait for base.Init. seasonalState is captured first because every later
		/// step reads it.
		/// </summary>
		private IEnumerator Init(RectTransform origin)
		{
			this.origin         = origin;
			seasonalState       = SeasonalStateService.CurrentSeason.Value;
			UpdateTutorialState();
			SetLocalizedText();
			InitProgressBar();
			InitTimer();
			// Hides the HUD while the popup is open. Close shows it again.
			HudController.Hide(false);
			
			return base.Init()
				.ContinueWith(delegate {
					// Scrolling stays off during setup and is switched back on by both entry
					// points after display.
					bool enable = false;
					SceneRoot.ScrollList.enabled = enable;
					return enable;
				})
				.ContinueWith(SwapSeasonalSprites)
				.ContinueWith(InitScrollList);
		}

		/// <summary>
		/// Same cleanup as Close, without restoring the HUD or playing the hide animation.
		/// </summary>
		public override void Dispose()
		{
			DisposeScheduledActions();
			SceneRoot.AnimationEventDispatcher.SafeDispose();
			scrollListController.SafeDispose();
			base.Dispose();
		}

		private void UnfoldSeasonalSet()
		{
			// Clearing the flag makes a later close report OverviewClosed instead of a
			// notification close.
			showsNotification = false;
			SeasonalStateService.NotificationShown();
			SceneRoot.PopupAnimator.SetTrigger(SeasonUnfoldTrigger);
		}

		public void ShowHudWhenClosing(HudGroupType hudGroupType)
		{
			hudGroupTypeWhenClosing = hudGroupType;
		}
		
		public void Close(Action onHidden = null)
		{
			// The countdown and animation events are stopped before the hide starts, so no timer
			// tick updates the popup while it closes.
			DisposeScheduledActions();
			SceneRoot.AnimationEventDispatcher.SafeDispose();
			
			if (hudGroupTypeWhenClosing == HudGroupType.UNDEFINED)
				HudController.Display();
			else
				HudController.Display(hudGroupTypeWhenClosing);
			
			Hide(false, onHidden).StartAndCatch();
		}

		private void UpdateTutorialState()
		{
			// The tutorial advances only if it is at the season-unlock step. Opening the popup at
			// any other step leaves it untouched.
			if (TutorialStateService.GetCurrentStep() == FunnelConstants.UnlockSeasonStep)
				InjectionService.Inject(new UpdateTutorialStepCommand(string.Empty)).Execute();
		}

		private IEnumerator ShowNotification()
		{
			showsNotification = true;
			// Reports PopupSeasonalSet while the season is incomplete and PopupCollection once it
			// is complete.
			SeasonalStateService.TrackSeasonAction(
				!IsComplete(seasonalState) ? 
					SeasonalStateService.ActionSource.PopupSeasonalSet : 
					SeasonalStateService.ActionSource.PopupCollection,
				string.Empty,
				SeasonalTutorialConstants.TutorialStep.None
			);
			SceneRoot.gameObject.SetActive(true);
			SceneRoot.PopupAnimator.SetAnimationState(SeasonNotifyAnimationState);
			return Display(origin);
		}

		private IEnumerator ShowOverview()
		{
			showsNotification = false;
			SeasonalStateService.TrackSeasonAction(SeasonalStateService.ActionSource.OverviewOpened, string.Empty);
			SceneRoot.gameObject.SetActive(true);
			SceneRoot.PopupAnimator.SetAnimationState(SeasonOverviewAnimationState);
			return Display(origin);
		}

		protected override void AddListeners()
		{
			base.AddListeners();
			
			SceneRoot.BlockingBackground.onClick.AddListener(delegate {
				OnCloseAction();
			});

			SceneRoot.CloseButton.onClick.AddListener(OnCloseAction);
			SceneRoot.ShowButton.onClick.AddListener(OnShowAction);
		}

		private void SetLocalizedText()
		{
			// The flowers amount comes from the centerpiece's LevelConfigs entry at index 1. If no
			// config is found for the id, it is 0.
			OptionalResult<IsoItemConfig> centerPieceItem = IsoItemConfigService.GetConfig(seasonalState.Config.CenterPiece.Id);
			string masterpieceName       = LocalisationService.GetText(MasterpieceLocaKey(seasonalState));
			string seasonName            = LocalisationService.GetText(SeasonLocaKey(seasonalState));
			string collectionNameText    = LocalisationService.GetText("popup.seasonal_event.collection", "event_name", seasonName);
			string flowersText           = LocalisationService.GetText("popup.seasonal_event.flowers",     "icon_flowers", TextMeshProConstants.Flowers.ToFormattedString(string.Empty),     "amount",    centerPieceItem.HasValue ? centerPieceItem.Value.LevelConfigs[1].Flowers : 0);
			
			SceneRoot.BadgeTxt.text    = LocalisationService.GetText("popup.seasonal_event.grand_prize");
			SceneRoot.Title.text       = LocalisationService.ToUpper(masterpieceName);
			SceneRoot.Subtitle.text    = collectionNameText;
			SceneRoot.Flowers.text     = flowersText;
			// The button reads "place" whenever the season is complete, and "show" otherwise.
			SceneRoot.ShowButtonText.text = SeasonalStateExtensions.IsComplete(seasonalState) ? 
				LocalisationService.GetText("popup.seasonal_event.place_button") : 
				LocalisationService.GetText("popup.seasonal_event.show");

			SceneRoot.SeasonTitle.text    = LocalisationService.ToUpper(masterpieceName);
			SceneRoot.SeasonSubtitle.text = collectionNameText;
			SceneRoot.SeasonCompleteText.text = LocalisationService.GetText("popup.seasonal_event.collection_complete");
			// Repeats the header's flowers text inside the progress bar.
			SceneRoot.ProgressBarView.FlowersText.text = LocalisationService.GetText("popup.seasonal_event.flowers", "icon_flowers", TextMeshProConstants.Flowers.ToFormattedString(string.Empty), "amount", centerPieceItem.HasValue ? centerPieceItem.Value.LevelConfigs[1].Flowers : 0);
		}

		private void InitProgressBar()
		{
			// A complete season whose reward the player has not had yet swaps the bar for the
			// completion container.
			bool seasonCompletedNotRewarded = IsComplete(seasonalState) && !HasReward(seasonalState);
			SceneRoot.ProgressBarView.gameObject.SetActive(!seasonCompletedNotRewarded);
			SceneRoot.SeasonCompleteContainer.SetActive(seasonCompletedNotRewarded);

			// Particles stay off here. Only UpdateProgress turns emission on.
			ParticleSystem.EmissionModule emissionModule = SceneRoot.ProgressBarView.ParticleSystem.emission;
			emissionModule.enabled = false;

			if (!progressbarInitialized)
			{
				progressbarInitialized = true;
				SeasonalConfig config  = seasonalState.Config;
				SceneRoot.ProgressBarView.BarBeginning.color      = config.ProgressColorAsHex.ToColor();
				SceneRoot.ProgressBarView.BarFill.color           = config.ProgressColorAsHex.ToColor();
				SceneRoot.ProgressBarView.BarFillExpected.color   = seasonalState.Config.ProgressColorExpectedAsHex.ToColor();
				// Fills are fractions of the total: 30 collected of 120 needed gives 0.25.
				SceneRoot.ProgressBarView.BarFill.fillAmount      = (float)seasonalState.CollectedCurrency / config.CurrencyNeeded;
				SceneRoot.ProgressBarView.BarFillExpected.fillAmount = (float)seasonalState.ExpectedCurrency / config.CurrencyNeeded;

				// With 120 needed and 30 collected this caches 90, shown as "90" followed by the
				// localized "more" text.
				amountNeededCached = config.CurrencyNeeded - seasonalState.CollectedCurrency;
				moreTextCached = $" {LocalisationService.GetText("popup.seasonal_event.counter_more")}";
				SceneRoot.ProgressBarView.AmountText.text = $"{amountNeededCached}{moreTextCached}";

				// Particles fade from white to the season color, and their alpha starts and ends
				// at 0.
				Gradient gradient = new Gradient();
				gradient.SetKeys(new GradientColorKey[]
				{
					new GradientColorKey(Color.white, 0f),
					new GradientColorKey(config.ProgressColorAsHex.ToColor(), 1f)
				}, new GradientAlphaKey[]
				{
					new GradientAlphaKey(0f, 0f),
					new GradientAlphaKey(0.91764706f, 0.13f),
					new GradientAlphaKey(255f, 0.48f),
					new GradientAlphaKey(0f, 1f)
				});
				
				ParticleSystem.ColorOverLifetimeModule colorOverLifetime = SceneRoot.ProgressBarView.ParticleSystem.colorOverLifetime;
				colorOverLifetime.color = new ParticleSystem.MinMaxGradient(gradient);
			}
		}

		/// <summary>
		/// A complete season returns at once, so the bar keeps its initial fills and its particles
		/// stay off.
		/// </summary>
		private void UpdateProgress()
		{
			if (IsComplete(seasonalState))
				return;

			// Places the particle linker at the fill's current end before the tweens move the
			// fill.
			SceneRoot.ProgressBarView.ParticleSystem.GetComponent<LinearProgressLinker>().UpdatePosition(SceneRoot.ProgressBarView.BarFill.fillAmount);
			SceneRoot.ProgressBarView.BarFillExpected.DOFillAmount(ExpectedVisualProgress(), ProgressFillSpeed);
			// The actual fill tweens after FadeInAnimationDuration, while the expected fill starts
			// at once. Applying the cap twice gives the same result: 0.97 becomes 0.93 and stays
			// 0.93.
			SceneRoot.ProgressBarView.BarFill.DOFillAmount(FilledVisualProgress(FilledVisualProgress(seasonalState.CurrentProgress())), ProgressFillSpeed).SetDelay(FadeInAnimationDuration);

			ParticleSystem.EmissionModule emissionModule = SceneRoot.ProgressBarView.ParticleSystem.emission;
			emissionModule.enabled = true;
			
			// The sequence tweens the cached missing amount to the state's current value, and
			// OnUpdate rewrites the text on every update so the number visibly counts.
			DOTween.Sequence()
				.OnUpdate(delegate {
					SceneRoot.ProgressBarView.AmountText.text = $"{amountNeededCached}{moreTextCached}";
				})
				.Append(DOTween.To(() => amountNeededCached, (int val) => amountNeededCached = val, seasonalState.Config.CurrencyNeeded - seasonalState.CollectedCurrency, ProgressFillSpeed));
		}

		/// <summary>
		/// Each image gets the sprite the registry returns for its fixed key. Every edge decoration
		/// shares one sprite.
		/// </summary>
		private void SwapSeasonalSprites()
		{
			for (int i = 0; i < SceneRoot.EdgeDecoration.Length; i++)
				SceneRoot.EdgeDecoration[i].sprite = SeasonalSpriteRegistry.GetSprite("deco_edge");

			SceneRoot.Background.sprite					= SeasonalSpriteRegistry.GetSprite("seasonal_ui_background_sliced");

			SceneRoot.CenterPieceImage.sprite			= SeasonalSpriteRegistry.GetSprite("seasonal_ui_centerpiece");
			SceneRoot.ListContentTemplate.Icon.sprite	= SeasonalSpriteRegistry.GetSprite("seasonal_icon_filled");

			SceneRoot.ProgressBarView.Icon.sprite		= SeasonalSpriteRegistry.GetSprite("seasonal_icon_filled");
		}

		private void InitTimer()
		{
			// Runs once immediately so the countdown text is filled before the first scheduled
			// tick.
			UpdateTimer();
			scheduledSetDurationUpdate = Scheduler.ScheduleSecond(GetType().ToString(), UpdateTimer);
		}

		private void UpdateTimer()
		{
			TimeSpan timeLeft = SeasonalStateService.GetTimeLeft();

			// Zero seconds still counts as time left. Only a negative span ends the timer.
			if (timeLeft.TotalSeconds >= 0)
			{
				string timeLeftString = LocalisationService.GetShortLocalizedTimeSpan(timeLeft);
				SceneRoot.TitleTimeLeft.text = LocalisationService.GetText("popup.seasonal_event.time_left_short", "time_left", timeLeftString);
			}
			else
				TimerFinished();
		}

		private void TimerFinished()
		{
			// Stops further ticks and disables the item list.
			DisposeScheduledActions();
			scrollListController.Disable();
		}

		private void InitScrollList()
		{
			// Copies the configured collection items into a new list for the scroll controller.
			List<SeasonalConfig.CollectionItemConfig> list = seasonalState.Config.CollectionItems.ToList();
			if (scrollListController == null)
			{
				scrollListController = InjectionService.Inject(new SeasonalScrollListController());
				scrollListController.Init(SceneRoot.ScrollList, SceneRoot.ListContentTemplate, SceneRoot.ScrollListDecoration, list);
				return;
			}

			scrollListController.UpdateData(list);
		}

		private void OnShowAction()
		{
			// A completed season without its reward places the centerpiece. Any other state logs
			// the confirmation and unfolds the set.
			if (IsComplete(seasonalState) && !HasReward(seasonalState))
			{
                PlaceCenterpiece();
            }
            else
            {
                SeasonalStateService.TrackSeasonAction(SeasonalStateService.ActionSource.NotificationConfirmed, string.Empty);
                UnfoldSeasonalSet();
            }
        }

        protected override void OnCloseAction()
		{
			// Overview mode reports OverviewClosed. Notification mode reports PopupClose, or
			// CollectionClosed when the season is complete.
			SeasonalStateService.ActionSource actionSource = SeasonalStateService.ActionSource.OverviewClosed;

			if (showsNotification)
			{
				actionSource = SeasonalStateService.ActionSource.PopupClose;
				if (seasonalState.IsComplete()) 
					actionSource = SeasonalStateService.ActionSource.CollectionClosed;
			}
			
			SeasonalStateService.TrackSeasonAction(actionSource, string.Empty);
			Close();
		}

		private void PlaceCenterpiece()
		{
			// The popup closes before the grid position is read and the reward is saved.
			Close();
			
			IntVector intVector = Grid.ScreenCenterToGridPosition(IslandIsometryController.SceneRoot.IsoCamera);
			// Saves the game through the service's inbox-reward method, passed as a delegate.
			GameStateService.Save(SeasonalStateService.TryAddRewardToStorageInboxSeasonal);

			// Placement mode starts only if the seasonal inbox now holds the centerpiece and its
			// config exists. Otherwise the popup just closes.
			if (StorageStateService.GetStoredIsoItemAmount(seasonalState.Config.CenterPiece.Id, StorageStateService.BucketType.InboxSeasonal) > 0)
			{
				OptionalResult<IsoItemConfig> config = IsoItemConfigService.GetConfig(seasonalState.Config.CenterPiece.Id);
				if (config.HasValue)
					InjectionService.Inject(new EnterPlacementIsoItemCommand(config.Value, intVector)).Execute();
			}
		}

		private void DisposeScheduledActions()
		{
			scheduledSetDurationUpdate.SafeDispose();
		}
		
		/// <summary>
		/// Values strictly between 0.93 and 1 show as 0.93, so 0.97 displays 0.93 while exactly 1
		/// displays a full bar.
		/// </summary>
		private float FilledVisualProgress(float progress) => ((progress > 0.93f) && (progress < 1f)) ? 0.93f : progress;
		private float ExpectedVisualProgress()
		{
			// When both amounts are equal, the same 0.93 cap keeps the two bars aligned.
			if (seasonalState.CollectedCurrency == seasonalState.ExpectedCurrency)
				return FilledVisualProgress(seasonalState.ExpectedProgress());

			float progress = seasonalState.ExpectedProgress();
			// Otherwise the expected bar caps at 0.955, so 0.98 shows 0.955, slightly ahead of a
			// fill capped at 0.93.
			return ((progress > 0.955f) && (progress < 1f)) ? 0.955f : progress;
		}

		/// <summary>
		/// These tutorial accessors use the first cell container, so InitScrollList must have run
		/// first.
		/// </summary>
		public RectTransform GetTutorialItemCard()
		{
			return scrollListController.FirstOrDefaultCellContainer.RectTransform;
		}
		
		public Image GetTutorialCardButtonImage()
		{
			SeasonalCellViewController viewController = scrollListController.FirstOrDefaultCellContainer.GetCellViewController();
			return viewController.View.ButtonImage;
		}
		
		public RectTransform GetTutorialItemToken()
		{
			SeasonalCellViewController viewController = scrollListController.FirstOrDefaultCellContainer.GetCellViewController();
			return viewController.View.Icon.rectTransform;
		}
	}
}
