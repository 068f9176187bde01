/*
 * Runs the aviary hatching popup. It builds a row of dot cells plus one level cell for the current
 * bird phase, drives the bark bubble and its cooldown timer, and turns button presses into
 * commands. Init sets everything up in a fixed order and keeps touch input off until the opening
 * and the first bark finish; it then either continues into the incubation finish or hands control
 * to the player. Each renovate press runs a progress command, animates the completed bar and, when
 * a phase ends, chains the matching phase command. Bark state from AviaryStateService decides both
 * the timer and the cell highlight.
 */
namespace Alsanor.Adv5.Aviary {
    using Coroutines = Alsanor.Coroutines.Coroutines;

    using System;
    using Coroutines;
    using Core;
    using Hud;
    using Island;
    using Landmark;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Services;
    using UnityEngine;

    public class HatchingPopupController : SceneController<HatchingPopupController, HatchingPopupRoot> {

        [Inject]
        public AviaryConfigService AviaryConfigService { private get; set; }
        [Inject]
        public AviaryStateService AviaryStateService { private get; set; }
        [Inject]
        public AviaryIconDownloader AviaryIconDownloader { private get; set; }
        [Inject]
        public IGameStateService GameStateService { private get; set; }
        [Inject]
        public HudController HudController { private get; set; }
        [Inject]
        public IsoItemStateService IsoItemStateService { private get; set; }

        private HatchingSequenceController sequenceListController;
        private HatchingBarkController barkController;
        private CachedSpriteDownloader spriteDownloader;
        private IsoItemState isoItemState;
        private BirdConfig BirdConfig;
        private IDisposable scheduledAction;
        /// <summary>
        /// Index of the cell that the next progress press fills, read from the dot progress.
        /// </summary>
        private int currentSequenceIndex;

        private readonly int HideTrigger = Animator.StringToHash("hide");

        /// <summary>
        /// The icon downloader is initialised with the bird id before the sequence list is built,
        /// because the list controller receives it. The bark controller must exist before
        /// UpdatePhaseData, because UpdateState calls into it. Input stays disabled through base
        /// init, fade-in and the first bark.
        /// </summary>
        public override IEnumerator Init() {
            int birdId = AviaryStateService.GetBird();
            BirdConfig = AviaryConfigService.GetBirdConfigById(birdId);
            isoItemState = IsoItemStateService.CurrentIsoItems.FirstOrDefault(item => item.Id == LandmarkConstants.AviaryId);

            AviaryIconDownloader.Init(birdId);
            InitTitle();
            BeginListLayouting();
            InitBarkController();
            UpdatePhaseData();            
            ShowSelectedEggInBackground();
            HudController.Display(HudGroupType.Landmark);
            SetTouchInputActive(false);

            return base.Init()
            .ContinueWith(() => FadeIn())
            .ContinueWith(() => barkController.DisplayAndAwait(GetBarkState()))
            .ContinueWith(() => {
                TrackAviaryOpened();
            })
            .OnComplete(OnPopupInitialised);
        }

        /// <summary>
        /// If incubation was already finished when the popup opened, the naming step runs after a
        /// quarter-second pause and input is not re-enabled here. Otherwise the player gets
        /// control.
        /// </summary>
        private void OnPopupInitialised() {
            var canFinishIncubationPhase = AviaryStateService.CurrentPhaseIsFinished() && AviaryStateService.GetBirdPhase() == BirdPhase.Incubation;
            if(canFinishIncubationPhase) {
                Coroutines.Start(Coroutines.Yield(AwaitConstants.WaitQuaterSecond)
                    .ContinueWith(() => FinishIncubationPhaseWithBirdNaming()));
            }
            else {
                SetTouchInputActive(true);
            }
        }

        private void TrackAviaryOpened() {
            InjectionService.Inject(new TrackLandmarkProgressCommand(isoItemState, "open", AviaryStateService.GetBirdPhase())).Execute();
        }

        private void ShowSelectedEggInBackground() {
            spriteDownloader = InjectionService.Inject(new CachedSpriteDownloader());
            spriteDownloader.Init(AssetBundleConstants.AviaryEggsBundlePathFormat);

            var sourcePath = string.Format(AviaryConstants.EggImageName, AviaryStateService.GetBird());
            spriteDownloader.AssignSpriteWhenLoaded(sourcePath, SceneRoot.SelectedEggImage);
        }

        /// <summary>
        /// Releases the child controllers, the sprite downloader and the per-second timer before
        /// the base scene is disposed.
        /// </summary>
        public override void Dispose() {
            sequenceListController.SafeDispose();
            barkController.SafeDispose();
            spriteDownloader.SafeDispose();
            StopTimer();
            base.Dispose();
        }

        private void UpdatePhaseData() {
            InitSequenceList();
            UpdateState();
        }

        /// <summary>
        /// Can be called repeatedly. The controller is created only the first time, while the data,
        /// the centred cell and the start dot are refreshed on every call.
        /// </summary>
        private void InitSequenceList() {
            if(sequenceListController == null) {
                sequenceListController = InjectionService.Inject(new HatchingSequenceController());
                sequenceListController.Init(SceneRoot.SequenceListView, AviaryIconDownloader);
            }
            
            BirdPhase activeBirdPhase = AviaryStateService.GetBirdPhase();
            sequenceListController.UpdateData(GenerateListData(activeBirdPhase));
            currentSequenceIndex = GetCurrentSequenceIndex();
            sequenceListController.CenterCell(currentSequenceIndex);
            sequenceListController.InitStartDot(BirdConfig.Id.ToString(), (int)activeBirdPhase);
            sequenceListController.EnableScrollRect(true);
        }

        /// <summary>
        /// Builds phase.Dots dot cells indexed from 1, then one level cell after them. With 3 dots
        /// the result is dots 1, 2, 3 and level 4, and the level's bar progress uses position 3.
        /// The generator is seeded from AviaryStateService.Seed, so rebuilding with the same seed
        /// gives each dot the same DotLocaIndex.
        /// </summary>
        private List<SequenceState> GenerateListData(BirdPhase activeBirdPhase) {
            System.Random random = new System.Random(AviaryStateService.Seed());
            var phase = BirdConfig.Phases[activeBirdPhase];
            int localisedPhaseDotAmountForRandomAccess = AviaryConstants.BirdPhaseDotAmountForRandom[activeBirdPhase];
            var result = new List<SequenceState>();
            
            int index = 1;
            int i = 0;
            for(; i < phase.Dots; i++) {
                var state = new SequenceState {
                    Id = BirdConfig.Id.ToString(),
                    IsLevel = false,
                    Index = index,
                    Flowers = phase.DotFlowers,
                    BarProgress = GetSequenceBarProgress(i),
                    DotLocaIndex = random.Next(1, localisedPhaseDotAmountForRandomAccess)
                };
                result.Add(state);
                index++;
            }

            var level = new SequenceState {
                Id = BirdConfig.Id.ToString(),
                IsLevel = true,
                Index = index,
                Flowers = phase.Flowers,
                BarProgress = GetSequenceBarProgress(i)
            };
            result.Add(level);

            return result;
        }

        private void InitBarkController() {
            // One above the popup canvas so the bark draws over it. The sorting is updated even
            // when the controller already exists.
            var sortingOrder = SceneRoot.Canvas.sortingOrder + 1;
            if(barkController == null) {
                barkController = InjectionService.Inject(new HatchingBarkController(
                    SceneRoot.BarkView,
                    OnPressedRenovate,
                    OnPressedWatchAd,
                    OnSkipTimer));
                barkController.Init();
            }
            barkController.UpdateSorting(sortingOrder);
        }

        private void OnSkipTimer() {
            // Inside a save, passes a time one second in the past to the cooldown. It then
            // re-reads the bark state so the view and the timer follow the new state.
            GameStateService.Save(() => {
                AviaryStateService.StartCooldownTimer(Scheduler.UtcNow.AddSeconds(-1));
            });
            SetViewState(GetBarkState());
        }

        private void OnPressedWatchAd() {
            // The same tick timestamp goes to the tracking event and to the ad command, so both
            // refer to one watch.
            var watchTimestamp = Scheduler.UtcTimeStamp.ToTicks().ToString();
            InjectionService.Inject(new TrackLandmarkProgressCommand(isoItemState, "watch_ad", AviaryStateService.GetBirdPhase(), watchTimestamp)).Execute();

            // The HUD is hidden while the ad plays. Afterwards it is shown again, the state is
            // refreshed and the centred cell is animated.
            HudController.Hide();
            InjectionService.Inject(new WatchAviaryVideoAdCommand(watchTimestamp))
                .Execute()
                .ContinueWith(() => {
                    HudController.Display();
                    UpdateState();
                }).ContinueWith(() => sequenceListController.AnimateCenterCell(currentSequenceIndex))
                .StartAndCatch();
        }

        private void OnPressedRenovate() {
            InjectionService.Inject(new HatchingIncreaseProgressCommand()).Execute();
            UpdateProgress();
        }

        /// <summary>
        /// Closing and scrolling are blocked while the bar animates. CompleteBar receives the index
        /// from before the press, and the index is re-read from dot progress only after that call.
        /// </summary>
        private void UpdateProgress() {
            SetCanClosePopup(false);
            sequenceListController.EnableScrollRect(false);
            IEnumerator flow = sequenceListController.CompleteBar(currentSequenceIndex);

            currentSequenceIndex = GetCurrentSequenceIndex();

            var currentBarkState = GetBarkState();
            SetViewState(currentBarkState);

            // Both phase checks run now, after the progress command, not when the flow reaches
            // them. At most one can match, because they require different phases.
            if(AviaryStateService.CurrentPhaseIsFinished() && AviaryStateService.GetBirdPhase() == BirdPhase.Incubation) {
                flow = flow.ContinueWith(() => FinishIncubationPhaseWithBirdNaming());
            }

            if(AviaryStateService.CurrentPhaseIsFinished() && AviaryStateService.GetBirdPhase() == BirdPhase.Hatching) {
                flow = flow.ContinueWith(() => {
                    InjectionService.Inject(new CompleteAviaryPhaseCommand()).Execute();
                });
            }

            // The final step re-enables closing and scrolling and applies the highlight for the
            // bark state that was read before the animation.
            flow.ContinueWith(() => {
                InjectionService.Inject(new UpdateMaxFlowersCommand()).Execute();
                sequenceListController.EnableScrollRect(true);
                SetNextStepHighlight(currentBarkState);
                SetCanClosePopup(true);
            }).StartAndCatch();
        }

        private void SetCanClosePopup(bool value) {
            SceneRoot.RootCanvasGroup.interactable = value;
        }

        private IEnumerator FinishIncubationPhaseWithBirdNaming() {
            return InjectionService.Inject(new IncubationPhaseCompletedCommand()).Execute();
        }

        private BarkState GetBarkState() {
            // First requires an aviary among the current iso items and throws if there is none.
            var aviaryItem = IsoItemStateService.CurrentIsoItems.First(IsoItemStateExtensions.IsAviary);
            return AviaryStateService.GetBarkState(aviaryItem, Scheduler.UtcNow);
        }

        private void UpdateState() {
            var currentState = GetBarkState();
            SetViewState(currentState);
            SetNextStepHighlight(currentState);
        }

        /// <summary>
        /// The countdown runs only while ads are available or the cooldown is running. Every other
        /// state stops it before the bark state is set.
        /// </summary>
        private void SetViewState(BarkState currentState) {
            switch(currentState) {
                case BarkState.ExtraShift:
                case BarkState.RenovationAvailable:
                    StopTimer();
                    break;

                case BarkState.VideoAdsAvailable:
                case BarkState.CoolingDown:
                    StartTimer();
                    break;

                default:
                    StopTimer();
                    break;
            }

            barkController.SetState(currentState);
        }

        private int GetCurrentSequenceIndex() {
            return AviaryStateService.GetDotProgress();
        }

        /// <summary>
        /// Disposing the old schedule keeps at most one callback active. The immediate call shows
        /// the time left without waiting a second.
        /// </summary>
        private void StartTimer() {
            scheduledAction.SafeDispose();
            OnUpdateTimer();
            scheduledAction = Scheduler.ScheduleSecond(GetType().ToString(), OnUpdateTimer);
        }

        /// <summary>
        /// When the cooldown reaches zero, the whole state is re-evaluated, which can stop the
        /// timer through SetViewState. Until then only the time left is updated.
        /// </summary>
        private void OnUpdateTimer() {
            TimeSpan timeSpan = AviaryStateService.GetCurrentCooldownProgressAsTimeSpan(Scheduler.UtcNow);
            if(timeSpan.TotalSeconds <= 0) {
                UpdateState();
            }
            else {
                barkController.UpdateTimeLeft(timeSpan);
            }
        }

        private void StopTimer() {
            scheduledAction.SafeDispose();
        }
                
        /// <summary>
        /// Returns the filled bars of the cell at position levelDot, clamped to 0..BarsPerDot, or
        /// full bars for every cell once the phase is finished. With BarsPerDot of 3 and bar
        /// progress 7, positions 0 and 1 get 3, position 2 gets 1 and position 3 gets 0.
        /// </summary>
        private int GetSequenceBarProgress(int levelDot) {            
            bool phaseFinished = AviaryStateService.CurrentPhaseIsFinished();
            int barProgress = 0;

            if(phaseFinished) {
                barProgress = LandmarkConstants.BarsPerDot;
            }
            else {
                barProgress = AviaryStateService.GetBarProgress() - levelDot * LandmarkConstants.BarsPerDot;
            }

            return Mathf.Clamp(barProgress, 0, LandmarkConstants.BarsPerDot);
        }

        /// <summary>
        /// Uses the same state grouping as SetViewState and marks the current cell for renovation,
        /// for an ad, or for nothing.
        /// </summary>
        void SetNextStepHighlight(BarkState currentState) {
            switch(currentState) {
                case BarkState.ExtraShift:
                case BarkState.RenovationAvailable:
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

        private void SetTouchInputActive(bool value) {
            SceneRoot.RootCanvasGroup.interactable = value;
        }

        private void InitTitle() {            
            SceneRoot.Title.text = LocalisationService.GetIsoItemName(isoItemState.Id);
        }

        private void BeginListLayouting() {
            SceneRoot.gameObject.SetActive(true);
        }

        /// <summary>
        /// Shows the root at full alpha at once and returns an empty coroutine, so the Init chain
        /// moves on directly.
        /// </summary>
        private IEnumerator FadeIn() {
            SceneRoot.RootCanvasGroup.alpha = 1;
            SceneRoot.gameObject.SetActive(true);

            return Alsanor.Coroutines.Coroutines.Empty();
        }

        /// <summary>
        /// Hides the canvas group asynchronously and deactivates the root object only after that.
        /// </summary>
        private IEnumerator FadeOut() {
            return SceneRoot.RootCanvasGroup.SetVisibleAsync(false)
                .ContinueWith(() => {
                    SceneRoot.gameObject.SetActive(false);
                });
        }

        /// <summary>
        /// The bark hide is started without being awaited and the hide animation is triggered. The
        /// returned coroutine finishes when the fade-out does.
        /// </summary>
        public IEnumerator CloseAsync() {
            Coroutines.Start(barkController.Hide());
            SceneRoot.PopupAnimator.SetTrigger(HideTrigger);
            return FadeOut();
        }
    }
}
