/*
 * Builds a landmark popup from its iso item. The popup has a sequence list of dot cells plus a
 * final level cell, filled from the item's bar progress, and a bark view whose state comes from
 * the item at the scheduler's current time. Renovating, watching an ad and skipping the cooldown
 * each change the item. Each then recomputes the bark state, the list highlight and a
 * once-per-second countdown. The sequence and bark controllers are created once and reused by
 * later calls to Init, and Dispose releases them together with the countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Landmark {
    /// <summary>
    /// The popup of a landmark on the island: its name and level, the sequence of the level's
    /// steps (its dots, then the level) and the landmark character's bark, joined as the aviary's
    /// HatchingPopupController joins them. The bark's renovate button adds a bar
    /// (LandmarkIncreaseProgressCommand), its watch-ad button turns the cooldown into an extra
    /// shift, and its timer counts the cooldown down.
    /// </summary>
    public class LandmarkPopupController : PopupSceneController<LandmarkPopupController, LandmarkPopupRoot> {
        /// <summary>
        /// Formatted with the landmark's Id.
        /// </summary>
        private static readonly string LandmarkTitle = "popup.landmark.{0}.title";

        [Inject]
        public IScheduler Scheduler { private get; set; }
        [Inject]
        public IGameStateService GameStateService { private get; set; }

        private LandmarkSequenceController sequenceListController;
        private BarkController barkController;
        /// <summary>
        /// Handle of the per-second schedule; it is set only while the countdown runs.
        /// </summary>
        private IDisposable scheduledAction;
        /// <summary>
        /// Index of the cell that holds the next bar, found as LevelBarProgress divided by
        /// BarsPerDot.
        /// </summary>
        private int currentSequenceIndex;

        public IsoItemState IsoItem { get; private set; }

        /// <summary>
        /// Opens for the landmark item, growing out of origin when one is given; the close button
        /// works once the popup is displayed.
        /// </summary>
        public IEnumerator Init(IsoItemState landmarkIsoItem, RectTransform origin = null) {
            IsoItem = landmarkIsoItem;
            SceneRoot.TitleText.text = LocalisationService.GetText(string.Format(LandmarkTitle, IsoItem.Id));
            InitSequenceList();
            InitBarkController();
            UpdateState();
            // Listeners are added only after the popup is displayed and the bark shows its first
            // state, so no button acts before then; the open event is tracked on each Init.
            return Init()
                .ContinueWith(() => Display(origin))
                .ContinueWith(() => {
                    barkController.Display(GetBarkState());
                    InjectionService.Inject(new TrackLandmarkProgressCommand(IsoItem, "open")).Execute();
                    AddListeners();
                });
        }

        protected override void AddListeners() {
            base.AddListeners();
            AddListeners(SceneRoot.CloseButton);
        }

        public override void Dispose() {
            sequenceListController.SafeDispose();
            barkController.SafeDispose();
            // Stopping the countdown ends the per-second callbacks into this popup.
            StopTimer();
            base.Dispose();
        }

        private void InitSequenceList() {
            SceneRoot.LevelText.text = LocalisationService.GetText("popup.landmark.level", new object[] {"level_number", IsoItem.Level});
            // Created only once; a later Init only refreshes the data, so the view and downloader
            // are set up a single time.
            if (sequenceListController == null) {
                sequenceListController = InjectionService.Inject(new LandmarkSequenceController());
                sequenceListController.Init(SceneRoot.SequenceListView, InjectionService.Inject(new LandmarkIconDownloader()));
            }

            sequenceListController.UpdateData(GenerateListData());
            // Integer division: if BarsPerDot were 3 and the progress 7, the current cell would be
            // index 2, the third dot.
            currentSequenceIndex = IsoItem.LevelBarProgress / LandmarkConstants.BarsPerDot;
            sequenceListController.CenterCell(currentSequenceIndex);
            sequenceListController.InitStartDot(IsoItem.Id, IsoItem.Level);
            sequenceListController.EnableScrollRect(true);
        }

        /// <summary>
        /// One dot cell per dot of the level, then the cell of the next level; each holds the bars
        /// of the level's progress that fall on it.
        /// </summary>
        private List<SequenceState> GenerateListData() {
            var dots = IsoItem.Config.Landmark.Dots;
            var result = new List<SequenceState>();
            var dotCount = dots.GetDotsPerLevel(IsoItem.Level);
            for (var i = 0; i < dotCount; i++) {
                result.Add(new SequenceState {
                    Id = IsoItem.Id,
                    Index = i + 1,
                    Flowers = dots.FlowersPerDot,
                    BarProgress = GetSequenceBarProgress(i)
                });
            }

            // At the maximum level the last cell repeats the current level, gives no flowers and
            // shows as full.
            var hasNextLevel = !IsoItem.HasReachedMaxLevel();
            result.Add(new SequenceState {
                Id = IsoItem.Id,
                IsLevel = true,
                Index = hasNextLevel ? IsoItem.Level + 1 : IsoItem.Level,
                Flowers = hasNextLevel ? IsoItem.NextLevelConfig().Flowers : 0,
                BarProgress = hasNextLevel ? GetSequenceBarProgress(dotCount) : LandmarkConstants.BarsPerDot
            });
            return result;
        }

        private int GetSequenceBarProgress(int step) {
            // Each cell holds the progress left after the bars of the earlier cells, clamped to
            // one dot. If BarsPerDot were 3 and the progress 7, steps 0, 1 and 2 would get 3, 3
            // and 1, and step 3 would get 0.
            return Mathf.Clamp(IsoItem.LevelBarProgress - step * LandmarkConstants.BarsPerDot, 0, LandmarkConstants.BarsPerDot);
        }

        private void InitBarkController() {
            if (barkController == null) {
                barkController = InjectionService.Inject(new BarkController(SceneRoot.BarkView, OnPressedRenovate, OnPressedWatchAd, OnSkipTimer));
                barkController.Init();
            }
            // One above the popup's canvas, so the bark draws over the popup.
            barkController.UpdateSorting(SceneRoot.Canvas.sortingOrder + 1);
        }

        private void OnPressedRenovate() {
            var barProgress = IsoItem.LevelBarProgress;
            InjectionService.Inject(new LandmarkIncreaseProgressCommand(IsoItem)).Execute();
            // Progress is compared before and after the command; if it did not change, nothing is
            // animated and the view stays as it is.
            if (IsoItem.LevelBarProgress == barProgress) {
                return;
            }

            // Closing and scrolling are blocked during the bar animation and enabled again in its
            // continuation.
            SetCanClosePopup(false);
            sequenceListController.EnableScrollRect(false);
            var flow = sequenceListController.CompleteBar(currentSequenceIndex);
            // The index moves on right after the command, while CompleteBar was already given the
            // old index. The bark state changes at once, but the highlight of the new cell waits
            // for the animation.
            currentSequenceIndex = IsoItem.LevelBarProgress / LandmarkConstants.BarsPerDot;
            var barkState = GetBarkState();
            SetViewState(barkState);
            flow.ContinueWith(() => {
                // Maximum flowers are updated only after the animation ends.
                InjectionService.Inject(new UpdateMaxFlowersCommand()).Execute();
                sequenceListController.EnableScrollRect(true);
                SetNextStepHighlight(barkState);
                SetCanClosePopup(true);
            }).StartAndCatch();
        }

        private void OnPressedWatchAd() {
            // One timestamp in ticks ties the tracking event to the ad command.
            var watchTimestamp = Scheduler.UtcTimeStamp.ToTicks().ToString();
            InjectionService.Inject(new TrackLandmarkProgressCommand(IsoItem, "watch_ad", watchTimestamp)).Execute();
            // The bark state and highlight are recomputed only once the ad flow has finished.
            InjectionService.Inject(new WatchLandmarkVideoAdCommand(IsoItem, watchTimestamp))
                .Execute()
                .ContinueWith(() => UpdateState())
                .StartAndCatch();
        }

        /// <summary>
        /// Ends the cooldown (the CI environment's skip button).
        /// </summary>
        private void OnSkipTimer() {
            // Inside a save, the cooldown timer is started at a moment one second before now, and
            // UpdateState then recomputes the bark state from it.
            GameStateService.Save(() => IsoItem.StartCooldownTimer(Scheduler.UtcNow.AddSeconds(-1)));
            UpdateState();
        }

        private BarkState GetBarkState() {
            return IsoItem.GetBarkState(Scheduler.UtcNow);
        }

        private void UpdateState() {
            var barkState = GetBarkState();
            SetViewState(barkState);
            SetNextStepHighlight(barkState);
        }

        /// <summary>
        /// The countdown runs while video ads are offered or the cooldown is active.
        /// </summary>
        private void SetViewState(BarkState barkState) {
            if (barkState == BarkState.VideoAdsAvailable || barkState == BarkState.CoolingDown) {
                StartTimer();
            } else {
                StopTimer();
            }
            barkController.SetState(barkState);
        }

        private void SetNextStepHighlight(BarkState barkState) {
            switch (barkState) {
                case BarkState.ExtraShift:
                case BarkState.RenovationAvailable:
                    // An extra shift and an available renovation share the renovate highlight, ad
                    // availability gets its own, and any other state clears the highlight.
                    sequenceListController.Highlight(currentSequenceIndex, SequenceHighlightType.Renovate);
                    break;
                case BarkState.VideoAdsAvailable:
                    sequenceListController.Highlight(currentSequenceIndex, SequenceHighlightType.VideoAd);
                    break;
                default:
                    sequenceListController.Highlight(currentSequenceIndex, SequenceHighlightType.None);
                    break;
            }
        }

        private void StartTimer() {
            // Any earlier schedule is dropped first, so two per-second callbacks never run
            // together, and the label is filled at once instead of after one second.
            scheduledAction.SafeDispose();
            OnUpdateTimer();
            scheduledAction = Scheduler.ScheduleSecond(GetType().ToString(), OnUpdateTimer);
        }

        private void OnUpdateTimer() {
            var timeLeft = IsoItem.GetCurrentCooldownProgressAsTimeSpan(Scheduler.UtcNow);
            // At zero the state is recomputed: that stops the countdown when the bark leaves the
            // timed states, and otherwise restarts it through StartTimer.
            if (timeLeft.TotalSeconds <= 0) {
                UpdateState();
            } else {
                barkController.UpdateTimeLeft(timeLeft);
            }
        }

        private void StopTimer() {
            scheduledAction.SafeDispose();
            // Cleared so that the handle is null whenever no countdown runs.
            scheduledAction = null;
        }
    }
}
