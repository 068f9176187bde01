/*
 * Drives the token event popup: it reads the event's milestone thresholds, builds one reward card
 * controller per threshold, shows the popup, then animates any progress gained since the last
 * claim and claims a reward for each threshold reached. Init also registers a countdown with the
 * scheduler; once the end time has passed, or when the popup is opened through InitCooldown, the
 * cards play a staggered cooldown animation. Each animation chain turns closing and the play
 * buttons off through SetCanClosePopup and back on at its end. Changes to event state are made
 * inside GameStateService.Save callbacks.
 */
namespace Alsanor.Adv5.TimeLimitedEvent
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    using System;
    using DG.Tweening;
    using System.Linq;
    using UnityEngine;
    using Core;
    using Hud;
    using System.Collections;
    using System.Collections.Generic;
    using Island;
    using Coroutines;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using Services;
    using Utils;

    public class TokenEventPopupController : PopupSceneController<TokenEventPopupController, TokenEventPopupRoot>, IPopupStackListener
    {
        [Inject] public TimeLimitedEventStateService TimeLimitedEventStateService { private get; set; }
        [Inject] public RewardControllerFactory RewardControllerFactory { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public BlurController BlurController { private get; set; }
        [Inject] public HudController HudController { private get; set; }

        /// <summary>
        /// One controller per milestone threshold, in threshold order, so list index and threshold
        /// index match; it is filled by InitMilestoneRewards and emptied in RemoveListeners.
        /// </summary>
        private readonly List<TokenEventMilestoneRewardCardViewController> mileStoneCardControllers =
        new List<TokenEventMilestoneRewardCardViewController>();

        /// <summary>
        /// Completed only at the end of InternalInit's chain, after display, listeners and the
        /// progress animation, so anything awaiting it runs only once the card controllers exist
        /// and no claim sequence is still playing.
        /// </summary>
        private readonly WaitForCompletion waitForInternalInit = new WaitForCompletion();

        private bool isHoEnabled;
        private bool isTasksEnabled;
        private IDisposable countdownScheduler;
        /// <summary>
        /// Ascending token totals, one per milestone; the last entry is the grand prize. It is read
        /// in InternalInit before any card is built.
        /// </summary>
        private List<int> milestoneThresholds;
        /// <summary>
        /// Throws if no card controllers have been created, so it is only valid after
        /// InitMilestoneRewards has run with at least one threshold.
        /// </summary>
        private TokenEventMilestoneRewardCardViewController grandRewardCardController =>
        this.mileStoneCardControllers[mileStoneCardControllers.Count - 1];

        /// <summary>
        /// Reads which token sources are enabled, sets the countdown text at once so it is filled
        /// before the first scheduled tick, and registers UpdateCountdown with the scheduler. Reset
        /// lets the same wait handle be reused when the controller is initialised again.
        /// </summary>
        public IEnumerator Init(RectTransform origin)
        {
            this.isHoEnabled = TimeLimitedEventStateService.State.Config.TokenVariantConfig.Value.IsTokenFromHo;
            this.isTasksEnabled = TimeLimitedEventStateService.State.Config.TokenVariantConfig.Value.IsTokenFromTask;

            this.waitForInternalInit.Reset();
            this.UpdateCountdownText();
            this.countdownScheduler = Scheduler.ScheduleSecond(GetType().ToString(), UpdateCountdown);

            return InternalInit(origin);
        }

        /// <summary>
        /// Set only by InitCooldown and read by FadeIn to start the popup in its end state instead
        /// of the live one.
        /// </summary>
        private bool isCooldown;

        /// <summary>
        /// Unlike Init, this neither reads the token source flags nor starts the countdown, so for
        /// a fresh instance both flags stay false: no play button is shown and Description is left
        /// empty. The cooldown sequence is chained after the full internal init and is cancelled
        /// through the popup root's game object.
        /// </summary>
        public IEnumerator InitCooldown(RectTransform origin)
        {
            this.isCooldown = true;

            return Coroutines.ContinueWith(
            this.InternalInit(origin),
            () => this.ShowCooldownSequence().StartAndCatch(new ActiveGameObjectCancellationToken(this.SceneRoot.gameObject)));
        }

        protected override IEnumerator FadeIn(RectTransform origin)
        {
            if (this.isCooldown)
            {
                this.SceneRoot.Animator.SetTrigger(TimeLimitedEventPopupConstants.EndIdleAnimation);
            }

            return base.FadeIn(origin);
        }

        /// <summary>
        /// Thresholds must be loaded first because AddLocalisation and card creation depend on
        /// them. All card views are hidden before cards are built so views without a milestone stay
        /// hidden; the chain then displays the popup, adds listeners, animates new progress and
        /// finally completes waitForInternalInit.
        /// </summary>
        private IEnumerator InternalInit(RectTransform origin)
        {
            this.milestoneThresholds = TimeLimitedEventStateService.State.Config.TokenVariantConfig.Value.TokenMilestoneThresholds;

            this.HudController.Display(HudGroupType.TimeLimitedEvents);

            this.AddLocalisation();
            this.DisableMilestoneRewardCardViews();
            this.InitMilestoneRewards();

            return Coroutines.ContinueWith(
            Coroutines.ContinueWith(
            Coroutines.ContinueWith(
            this.Display(origin),
            () => this.AddListeners()),
            () => this.TryUpdateNewProgress()),
            () => this.waitForInternalInit.Complete());
        }

        /// <summary>
        /// Uses the same path as the play buttons, so the island HUD is restored after the popup
        /// hides.
        /// </summary>
        protected override void OnCloseAction()
        {
            this.CloseAsync().StartAndCatch();
        }

        /// <summary>
        /// Registering as a stack listener makes OnStackChanged reapply the blur whenever this
        /// popup is on top of the stack again.
        /// </summary>
        protected override void AddListeners()
        {
            this.SetupPlayButtons();
            this.AddListeners(this.SceneRoot.CloseButton);
            this.SceneRoot.TouchBlocker.onClick.AddListener(_ => this.AttemptClosePopup());

            this.PopupLoader.RegisterStackListener(this);
        }

        /// <summary>
        /// The scheduler is disposed here as well as in UpdateCountdown. Clearing the card list
        /// stops a later init from adding a second set of controllers next to the disposed ones.
        /// </summary>
        protected override void RemoveListeners()
        {
            this.countdownScheduler.SafeDispose();
            this.mileStoneCardControllers.ForEach(c => c.SafeDispose());
            this.mileStoneCardControllers.Clear();
            this.PopupLoader.UnregisterStackListener(this);

            base.RemoveListeners();
        }

        public override void Dispose()
        {
            this.RemoveListeners();
            base.Dispose();
        }

        /// <summary>
        /// A play button can be interactable only if its token source is enabled, so a disabled
        /// source keeps its button off even when closing is allowed.
        /// </summary>
        public override void SetCanClosePopup(bool canClose)
        {
            this.SceneRoot.ScenesButton.interactable = this.isHoEnabled ? canClose : false;
            this.SceneRoot.ChallengesButton.interactable = this.isTasksEnabled ? canClose : false;

            base.SetCanClosePopup(canClose);
        }

        /// <summary>
        /// Switches the HUD back to the island group after hiding, undoing the TimeLimitedEvents
        /// HUD shown in InternalInit.
        /// </summary>
        private IEnumerator CloseAsync()
        {
            return Coroutines.ContinueWith(
            this.HideAndAwait(),
            () => this.InjectionService.Inject(new DisplayHudCommand(HudGroupType.Island)).Execute());
        }

        /// <summary>
        /// The description depends on which token sources are enabled; each variant passes the
        /// token_image name and TurnKey's formatted string to GetText. When neither source is
        /// enabled it stays an empty string.
        /// </summary>
        private void AddLocalisation()
        {
            this.SceneRoot.Title.text = this.LocalisationService.GetText("events.token_event.popup.title");
            this.SceneRoot.CountdownEndText.text = this.LocalisationService.GetText("events.token_event.cooldown.subtitle");

            var playText = string.Empty;
            if (this.isHoEnabled && this.isTasksEnabled)
            {
                playText = this.LocalisationService.GetText(
                "events.token_event.popup.functionality.both",
                "token_image",
                TextMeshProConstants.TurnKey.ToFormattedString());
            }
            else if (this.isHoEnabled)
            {
                playText = this.LocalisationService.GetText(
                "events.token_event.popup.functionality.play",
                "token_image",
                TextMeshProConstants.TurnKey.ToFormattedString());
            }
            else if (this.isTasksEnabled)
            {
                playText = this.LocalisationService.GetText(
                "events.token_event.popup.functionality.tasks",
                "token_image",
                TextMeshProConstants.TurnKey.ToFormattedString());
            }

            this.SceneRoot.Description.text = playText;

            this.SceneRoot.EndDescription.text = this.LocalisationService.GetText("events.token_event.cooldown.label");
            this.SceneRoot.ScenesButtonText.text = this.LocalisationService.GetText("events.token_event.popup.playbutton");
            this.SceneRoot.ChallengesButtonText.text = this.LocalisationService.GetText("events.token_event.popup.taskbutton");
        }

        /// <summary>
        /// When the remaining time reaches zero or less, it triggers the end transition, waits for
        /// internal init before running the cooldown sequence, and disposes the scheduler so this
        /// branch runs only once.
        /// </summary>
        private void UpdateCountdown()
        {
            this.UpdateCountdownText();

            if (this.TimeLimitedEventStateService.State.EndTime - Scheduler.UtcNow <= TimeSpan.Zero)
            {
                this.SceneRoot.Animator.SetTrigger(TimeLimitedEventPopupConstants.EndTransitionAnimation);
                this.waitForInternalInit.Await().ContinueWith(()=>this.ShowCooldownSequence())
                .StartAndCatch(new ActiveGameObjectCancellationToken(this.SceneRoot.gameObject));

                this.countdownScheduler.SafeDispose();
            }
        }

        private void UpdateCountdownText()
        {
            var endsInText = this.LocalisationService.GetText("events.token_event.popup.end");
            var countDown = this.LocalisationService.GetShortLocalizedTimeSpan(TimeLimitedEventStateService.State.EndTime - Scheduler.UtcNow);
            this.SceneRoot.CountdownText.text = $"<color=#66625C>{endsInText}</color> <size=140%><b><color=#D52350>{countDown}</color></size></b>";
        }

        private void DisableMilestoneRewardCardViews()
        {
            foreach (TokenEventMilestoneRewardCardView cardView in this.SceneRoot.MilestoneRewardCardViews)
            {
                cardView.gameObject.SetActive(false);
                cardView.ProgressContainer.SetActive(false);
            }
        }

        /// <summary>
        /// Each card is given its progress text, the bar fill for ClaimedProgress and its reward
        /// controllers. Layout padding is looked up by threshold count minus one, so an empty
        /// threshold list would index -1 and throw.
        /// </summary>
        private void InitMilestoneRewards()
        {
            for (int i = 0; i < milestoneThresholds.Count; ++i)
            {
                var milestoneView = this.GetMilestoneView(i);

                string milestoneProgressText = this.GetMilestoneProgressText(i);
                string claimedText = this.LocalisationService.GetText("events.token_event.popup.claimed");

                var rewardCardController =
                this.InjectionService.Inject(new TokenEventMilestoneRewardCardViewController(milestoneView));
                rewardCardController.Init(this.GetRewardController(i), milestoneProgressText,
                this.GetPartialProgressValue(i, this.TimeLimitedEventStateService.State.ClaimedProgress), claimedText);
                this.mileStoneCardControllers.Add(rewardCardController);
            }

            this.SceneRoot.LayoutGroup.padding.left = TimeLimitedEventPopupConstants.RewardPanelPadding[milestoneThresholds.Count - 1];
            this.SceneRoot.LayoutGroup.padding.right = TimeLimitedEventPopupConstants.RewardPanelPadding[milestoneThresholds.Count - 1];
        }

        /// <summary>
        /// Only the grand prize card shows a running total; the other cards show their bare
        /// threshold.
        /// </summary>
        private string GetMilestoneProgressText(int index)
        {
            return this.IsGrandPrize(index) ?
            this.GetGrandPrizeProgressText() : this.milestoneThresholds[index].ToString();
        }

        /// <summary>
        /// Non-final milestones use the view at their own index, while the grand prize always takes
        /// the last view. With three thresholds and five views, milestones 0 and 1 use views 0 and
        /// 1, milestone 2 uses view 4, and views 2 and 3 get no controller.
        /// </summary>
        private TokenEventMilestoneRewardCardView GetMilestoneView(int index)
        {
            return this.IsGrandPrize(index)
            ? this.SceneRoot.MilestoneRewardCardViews.Last()
            : this.SceneRoot.MilestoneRewardCardViews[index];
        }

        /// <summary>
        /// Shows ClaimedProgress in green against the final threshold, for example 12/50 with
        /// thresholds 10, 25 and 50.
        /// </summary>
        private string GetGrandPrizeProgressText()
        {
            var currentMilestone = this.TimeLimitedEventStateService.State.ClaimedProgress;
            var milestoneTarget = this.milestoneThresholds.Last();

            return
            $"{TextMeshProConstants.TurnKey.ToFormattedString()}" +
            $" {TimeLimitedEventPopupConstants.GreenText.ToColourisedString(currentMilestone)}/{milestoneTarget}";
        }

        private bool IsGrandPrize(int index)
        {
            return index == this.milestoneThresholds.Count - 1;
        }

        /// <summary>
        /// Builds a chain where each card plays its cooldown animation, marked by whether that
        /// milestone's reward was claimed, then waits three quarters of a second before the next
        /// card. The loop copies i into index because the lambdas run later; capturing the loop
        /// variable would give every step the final count and index past the list.
        /// </summary>
        private IEnumerator ShowCooldownSequence()
        {
            this.SetCanClosePopup(false);

            var cascadedTweensSequence = Coroutines.Empty();
            for (var i = 0; i < this.milestoneThresholds.Count; i++)
            {
                var index = i;
                cascadedTweensSequence = Coroutines.ContinueWith(cascadedTweensSequence,
                () =>
                {
                    this.mileStoneCardControllers[index]
                    .PlayCooldownAnimation(this.TimeLimitedEventStateService.State.IsRewardClaimed(index));
                    return AwaitConstants.WaitThreeQuarterSecond;
                });
            }

            return Coroutines.ContinueWith(
            cascadedTweensSequence,
            () =>
            {
                // Marking the cooldown as seen is saved only after every card has animated.
                this.GameStateService.Save(() => { this.TimeLimitedEventStateService.State.HasSeenCoolDown = true; });
                this.SceneRoot.Animator.SetTrigger(TimeLimitedEventPopupConstants.ShowEndTextAnimation);
                this.SetCanClosePopup(true);
            });
        }

        /// <summary>
        /// Runs only when Progress differs from ClaimedProgress, starting at the first unclaimed
        /// milestone. Each step animates that card's bar and then claims its reward if Progress has
        /// reached the threshold, otherwise it saves ClaimedProgress as Progress. With thresholds
        /// 10, 25 and 50, Progress 30, ClaimedProgress 12 and one claimed reward: index 1 fills to
        /// 1 and claims, setting ClaimedProgress to 25; index 2 fills to 0.2 and ClaimedProgress
        /// becomes 30. The initial tenth-second wait is yielded in every case.
        /// </summary>
        private IEnumerator TryUpdateNewProgress()
        {
            this.SetCanClosePopup(false);
            var coroutine = Coroutines.Yield(AwaitConstants.WaitTenthSecond);
            if (this.TimeLimitedEventStateService.State.ClaimedProgress != this.TimeLimitedEventStateService.State.Progress)
            {
                for (var i = this.TimeLimitedEventStateService.State.ClaimedRewards.Count; i < this.mileStoneCardControllers.Count; i++)
                {
                    var index = i;
                    coroutine = Coroutines.ContinueWith(
                    Coroutines.ContinueWith(coroutine, () => this.UpdatePartialProgress(index)),
                    () =>
                    {
                        // Checked when the step runs, not when the chain is built, so each step
                        // uses the state as left by the steps before it.
                        if (this.CanClaimReward(this.milestoneThresholds[index]))
                        {
                            return this.PlayRewardSequenceAndClaim(index);
                        }

                        this.GameStateService.Save(() =>
                        {
                            this.TimeLimitedEventStateService.State.ClaimedProgress =
                            this.TimeLimitedEventStateService.State.Progress;
                        });
                        return Coroutines.Empty();
                    });
                }
            }

            return Coroutines.ContinueWith(coroutine, () => this.SetCanClosePopup(true));
        }

        /// <summary>
        /// The grand card's counter counts from ClaimedProgress up to Progress capped at this
        /// milestone's threshold; ClaimReward moves ClaimedProgress to each reached threshold, so
        /// the next step counts on from there. The text keeps a {0} slot for the counted value, and
        /// the counter is inserted at time 0 so it runs alongside the bar.
        /// </summary>
        private IEnumerator UpdatePartialProgress(int index)
        {
            var claimedProgress = this.TimeLimitedEventStateService.State.ClaimedProgress;
            var partialProgressAmount = this.GetPartialProgressAmount(index, this.TimeLimitedEventStateService.State.Progress);
            var milestoneProgressText = $"{TextMeshProConstants.TurnKey.ToFormattedString()}" +
            $" {TimeLimitedEventPopupConstants.GreenText.ToColourisedString("{0}")}/{milestoneThresholds.Last()}";

            return this.mileStoneCardControllers[index].UpdateProgressBar(
            this.GetPartialProgressValue(index, this.TimeLimitedEventStateService.State.Progress))
            .Insert(0, this.grandRewardCardController.UpdateProgressText(claimedProgress, partialProgressAmount, milestoneProgressText))
            .Await();
        }

        /// <summary>
        /// PickRewardSequence yields the chosen reward index, which ClaimReward saves and passes on
        /// unchanged to the final step. A grand prize whose reward is an iso item ends in placing
        /// that item; anything else plays the card's claimed sequence one sorting order above the
        /// popup canvas.
        /// </summary>
        private IEnumerator PlayRewardSequenceAndClaim(int index)
        {
            return Coroutines.ContinueWith(
            Coroutines.ContinueWith(
            this.mileStoneCardControllers[index].PickRewardSequence(this.IsGrandPrize(index)),
            chosenReward => this.ClaimReward(index, chosenReward)),
            chosenReward =>
            {
                var rewardConfig = this.mileStoneCardControllers[index].RewardControllers[chosenReward].Config;
                return this.IsGrandPrize(index) && rewardConfig.IsRewardIso() ?
                this.PlaceIsoItem(rewardConfig.Id) :
                this.mileStoneCardControllers[index].GetRewardClaimedSequence(chosenReward,
                this.SceneRoot.Canvas.sortingOrder + 1, this.SceneRoot.Canvas.worldCamera);
            });
        }

        /// <summary>
        /// Claiming the reward, moving ClaimedProgress to this threshold and recording the chosen
        /// config id all happen inside one save. Tracking passes the milestone as index plus one
        /// and the choice as 0.
        /// </summary>
        private int ClaimReward(int index, int chosenReward)
        {
            this.GameStateService.Save(() =>
            {
                this.mileStoneCardControllers[index].RewardControllers[chosenReward].Claim();
                this.TimeLimitedEventStateService.State.ClaimedProgress = this.milestoneThresholds[index];
                this.TimeLimitedEventStateService.State.ClaimedRewards.Add(
                TimeLimitedEventTokenRewardChoiceConfig.GetRewardConfigId(chosenReward));
            });

            this.TimeLimitedEventStateService.TrackTokenEvent(
            TimeLimitedEventStateService.TrackingUserAction.Claim, 0, index + 1,
            chosenReward, this.mileStoneCardControllers[index].RewardControllers[chosenReward]);

            return chosenReward;
        }

        /// <summary>
        /// The popup hides before placement starts, so the placement command runs with the popup
        /// out of the way.
        /// </summary>
        private IEnumerator PlaceIsoItem(string isoItemId)
        {
            return Coroutines.ContinueWith(
            this.HideAndAwait(),
            () => this.InjectionService.Inject(new PlaceRewardedIsoItemCommand(isoItemId)).Execute());
        }

        /// <summary>
        /// Returns the fill for one card within its own span between the previous and current
        /// thresholds, or 1 once that threshold is reached. With thresholds 10 and 25 and progress
        /// 18, index 1 gives (18 - 10) / (25 - 10) = 0.533. Progress below the previous threshold
        /// gives a negative result.
        /// </summary>
        private float GetPartialProgressValue(int currentIndex, int progress)
        {
            if (progress >= this.milestoneThresholds[currentIndex])
            {
                return 1f;
            }

            var milestoneTarget = this.milestoneThresholds[currentIndex];
            var currentProgress = progress;
            if (currentIndex > 0)
            {
                currentProgress -= this.milestoneThresholds[currentIndex - 1];
                milestoneTarget -= this.milestoneThresholds[currentIndex - 1];
            }

            return (float)currentProgress / milestoneTarget;
        }

        /// <summary>
        /// The smaller of progress and this threshold; with threshold 25, progress 30 gives 25 and
        /// progress 18 gives 18.
        /// </summary>
        private int GetPartialProgressAmount(int currentIndex, int progress)
        {
            return progress < this.milestoneThresholds[currentIndex]
            ? progress
            : this.milestoneThresholds[currentIndex];
        }

        /// <summary>
        /// Reward configs are keyed by the milestone index as a string. The claimed reward id at
        /// the same position narrows the configs when present; ElementAtOrDefault yields the
        /// default value for a milestone not yet claimed.
        /// </summary>
        private IEnumerable<RewardController> GetRewardController(int rewardConfigIndex)
        {
            var rewardConfigId = this.TimeLimitedEventStateService.State.ClaimedRewards.ElementAtOrDefault(rewardConfigIndex);
            return this.RewardControllerFactory.Create(
            this.TimeLimitedEventStateService.State.Config.TokenVariantConfig.Value.MilestoneRewardConfigs[rewardConfigIndex.ToString()]
            .GetRewardConfigs(rewardConfigId));
        }

        private bool CanClaimReward(int milestoneThreshold)
        {
            return this.TimeLimitedEventStateService.State.Progress >= milestoneThreshold;
        }

        /// <summary>
        /// A disabled token source both hides its button and adds no click listener. Each click
        /// closes the popup first and then tracks and opens its target: 1 for the scene browser, 2
        /// for the challenges popup.
        /// </summary>
        private void SetupPlayButtons()
        {
            this.SceneRoot.ScenesButton.gameObject.SetActive(this.isHoEnabled);
            this.SceneRoot.ScenesButton.interactable = this.isHoEnabled;
            this.SceneRoot.ChallengesButton.gameObject.SetActive(this.isTasksEnabled);
            this.SceneRoot.ChallengesButton.interactable = this.isTasksEnabled;

            if (isHoEnabled)
            {
                this.SceneRoot.ScenesButton.onClick.AddListener(() => this.CloseAsync().ContinueWith(
                () =>
                {
                    this.TrackPlayButton(1);
                    var openSceneBrowser = this.InjectionService.Inject(new OpenSceneBrowserFromIslandCommand(null));
                    openSceneBrowser.Execute();
                }).StartAndCatch());
            }

            if (isTasksEnabled)
            {
                this.SceneRoot.ChallengesButton.onClick.AddListener(() => this.CloseAsync().ContinueWith(
                () =>
                {
                    this.TrackPlayButton(2);
                    return this.PopupLoader.Load<ChallengesPopupRoot, ChallengesPopupController>(
                    true, controller => controller.Init(null));
                }).StartAndCatch());
            }
        }

        /// <summary>
        /// Only the source choice is tracked here; the milestone and reward arguments are 0 and
        /// null.
        /// </summary>
        private void TrackPlayButton(int choice)
        {
            this.TimeLimitedEventStateService.TrackTokenEvent(Services.TimeLimitedEventStateService.TrackingUserAction.Deeplink, choice, 0, 0, null);
        }

        /// <summary>
        /// The isometry blur is reapplied only when this popup type becomes the top of the popup
        /// stack.
        /// </summary>
        public void OnStackChanged(Type topEntryType)
        {
            if (topEntryType == this.GetType())
            {
                BlurController.Blur(BlurCamera.Isometry, topEntryType);
            }
        }
    }
}
