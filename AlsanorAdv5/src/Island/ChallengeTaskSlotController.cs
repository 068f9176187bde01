/*
 * Each controller serves one slot view. Init wires the three buttons and a once-a-second timer,
 * and UpdateView redraws the slot from the task that ChallengesStateService holds for the slot's
 * difficulty. Each button handler saves its state change through GameStateService and then
 * redraws. The timer acts only on an awaiting task: it shows the remaining time, and when the time
 * is up it replaces the task and redraws. Dispose removes the listeners and stops the timer. The
 * reward-visibility coroutines let a caller show or hide the finished state's rewards, with or
 * without a quarter-second scale animation.
 */
using System;
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Drives one task slot of the challenges popup from the task of its difficulty: a task in
    /// progress shows its title, progress and rewards and can be skipped (once per skip
    /// cooldown), and its action button shows where it is worked on (the task's show-me command);
    /// a finished task is claimed (ClaimTaskRewardAndTryToFinishChallengeCommand); a waiting slot
    /// counts down to its next task. Progress shown is marked seen.
    /// </summary>
    public class ChallengeTaskSlotController : IDisposable
    {
        /// <summary>
        /// Fixed at construction; its Difficulty selects which task of the challenge state this
        /// slot shows.
        /// </summary>
        private readonly ChallengeTaskSlotView view;
        /// <summary>
        /// Handle of the per-second timer; it is null before Init and after RemoveListeners.
        /// </summary>
        private IDisposable timerSchedule;

        [Inject] public ChallengesStateService ChallengesStateService { private get; set; }
        [Inject] public ChallengesConfigService ChallengesConfigService { private get; set; }
        [Inject] public TimeLimitedEventStateService TimeLimitedEventStateService { private get; set; }
        [Inject] public RewardControllerFactory RewardControllerFactory { private get; set; }
        [Inject] public LocalisationService LocalisationService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }

        public ChallengeTaskSlotController(ChallengeTaskSlotView view)
        {
            this.view = view;
        }

        private ChallengeTaskDifficulty Difficulty
        {
            get { return view.Difficulty; }
        }

        public void Init()
        {
            // Removing first makes Init repeatable: a second call would otherwise add every
            // listener twice and start a second timer next to the first.
            RemoveListeners();
            view.ActiveTaskView.SkipButton.onClick.AddListener(OnSkip);
            view.ActiveTaskView.StateActionButton.onClick.AddListener(OnShowMe);
            view.FinishedState.StateActionButton.onClick.AddListener(OnClaim);
            // The name joins the type name and the difficulty, so each difficulty's slot schedules
            // under its own name.
            timerSchedule = Scheduler.ScheduleSecond(GetType().Name + Difficulty, UpdateTimer);
        }

        /// <summary>
        /// Shows the state of the slot's task; without a task the slot waits.
        /// </summary>
        public void UpdateView()
        {
            var task = ChallengesStateService.GetTaskByDifficulty(Difficulty);
            // A missing task counts as awaiting, so the code below never reads fields of a null
            // task. Exactly one of the three sub-views ends up active.
            var awaiting = task == null || task is AwaitingChallengeTask;
            var finished = !awaiting && task.IsTaskFinished();
            view.AwaitingState.SetActive(awaiting);
            view.FinishedState.gameObject.SetActive(finished);
            view.ActiveTaskView.gameObject.SetActive(!awaiting && !finished);

            if (awaiting)
            {
                UpdateTimer();
                return;
            }

            var title = LocalisationService.GetText(TitleKey(task));
            var reward = task.Config.Reward;
            // A task without a reward gets an empty reward text, and in the finished state its
            // currency reward is hidden.
            var rewardText = reward != null ? reward.Amount.ToString() : string.Empty;
            var pips = ChallengesConfigService.GetPipsReward(Difficulty).ToString();
            if (finished)
            {
                var finishedView = view.FinishedState;
                finishedView.TitleText.text = title;
                finishedView.StateActionButtonText.text = LocalisationService.GetText("challenges.reward.claim_button");
                finishedView.StateActionButton.gameObject.SetActive(true);
                finishedView.CurrencyRewardText.text = rewardText;
                finishedView.PipRewardText.text = pips;
                finishedView.CurrencyReward.SetActive(reward != null);
                finishedView.PipReward.SetActive(true);
                // Token rewards appear only while the challenge event runs, and only then is
                // TokensForTask read, because it reads the event's config.
                var eventRunning = IsEventRunning();
                finishedView.TokenReward.SetActive(eventRunning);
                if (eventRunning)
                {
                    finishedView.TokenRewardText.text = TokensForTask().ToString();
                }
            }
            else
            {
                var activeView = view.ActiveTaskView;
                activeView.TitleText.text = title;
                // For example, progress 3 with requirement 10 shows "3/10", and the fill comes
                // from Progress01.
                activeView.ProgressText.text = task.Progress + "/" + task.Config.Requirement;
                activeView.ProgressFill.fillAmount = task.Progress01();
                activeView.RewardText.text = rewardText;
                activeView.PipRewardText.text = pips;
                // The skip button reflects the cooldown at the moment of drawing; OnSkip checks
                // the cooldown again.
                activeView.SkipButton.interactable = ChallengesStateService.CanSkip();
                activeView.StateActionButton.gameObject.SetActive(task.IsActionAvailable());
            }

            // Shown, a new task starts taking progress.
            if (task.UnseenProgress > 0 || !task.WasStateChangeSeen)
            {
                // Saving only when something is unseen avoids a save on every redraw.
                GameStateService.Save(() => ChallengesStateService.SeeTaskProgress(Difficulty));
            }
        }

        public void SetInteractable(bool value)
        {
            view.CanvasGroup.interactable = value;
        }

        public IEnumerator SetCurrencyRewardVisible(bool visible, bool animated)
        {
            return SetVisible(view.FinishedState.CurrencyReward, visible, animated);
        }

        public IEnumerator SetPipRewardVisible(bool visible, bool animated)
        {
            return SetVisible(view.FinishedState.PipReward, visible, animated);
        }

        public IEnumerator SetTokenRewardVisible(bool visible, bool animated)
        {
            return SetVisible(view.FinishedState.TokenReward, visible, animated);
        }

        public void Dispose()
        {
            RemoveListeners();
        }

        private static string TitleKey(ChallengeTask task)
        {
            return string.Format("challenges.task.{0}.title.{1}", task.Config.TaskId, task.Config.TitleId);
        }

        private bool IsEventRunning()
        {
            // The event state is checked for null first, so IsChallengeEventRunning is asked only
            // when an event state exists.
            return TimeLimitedEventStateService.State != null && TimeLimitedEventStateService.IsChallengeEventRunning();
        }

        private int TokensForTask()
        {
            // The difficulty's integer value indexes TokensPerTaskDifficulty, so that array needs
            // an entry for every difficulty.
            return TimeLimitedEventStateService.State.Config.TokenVariantConfig.Value.TokensPerTaskDifficulty[(int) Difficulty];
        }

        private void UpdateTimer()
        {
            // The cast yields null for any task that is not awaiting, so the timer has nothing to
            // do for those slots.
            var task = ChallengesStateService.GetTaskByDifficulty(Difficulty) as AwaitingChallengeTask;
            if (task == null)
            {
                return;
            }

            if (task.IsTimerComplete())
            {
                // The wait is over: the next task takes the slot.
                GameStateService.Save(() => ChallengesStateService.ReplaceTask(task));
                // Redraws at once, so the new task replaces the countdown in the same tick.
                UpdateView();
                return;
            }

            // Refreshed every second with the short localized form of the remaining time.
            view.TimerText.text = LocalisationService.GetShortLocalizedTimeSpan(task.GetRemainingTime());
        }

        private void OnSkip()
        {
            // The button's interactable flag dates from the last redraw, so the skip rule is
            // checked again at the moment of the press.
            if (!ChallengesStateService.CanSkip())
            {
                return;
            }

            GameStateService.Save(() => ChallengesStateService.SkipTask(Difficulty));
            UpdateView();
        }

        /// <summary>
        /// The popup closes and the task's show-me command takes the player where the task is
        /// worked on.
        /// </summary>
        private void OnShowMe()
        {
            var task = ChallengesStateService.GetTaskByDifficulty(Difficulty);
            if (task == null || !task.IsActionAvailable())
            {
                return;
            }

            // The action button's RectTransform is handed to the show-me command as its starting
            // point.
            var showMe = ShowMeCommand(task, (RectTransform) view.ActiveTaskView.StateActionButton.transform);
            // The popup finishes closing before the command is injected and run, so the command
            // acts on the scene without the popup over it.
            SceneLoader.GetLoadedController<ChallengesPopupController>().Close()
                .ContinueWith(() => InjectionService.Inject(showMe).Execute())
                .StartAndCatch();
        }

        private static ICommand ShowMeCommand(ChallengeTask task, RectTransform origin)
        {
            // Island tasks lead to the estate item, except tasks for finishing items, which use
            // their own command.
            switch (task.Target)
            {
                case ChallengeTaskTarget.StarBox:
                    return new ShowMeStarboxCommand(origin);
                case ChallengeTaskTarget.SeasonalSet:
                    return new ShowMeSeasonalShopCommand(origin);
                case ChallengeTaskTarget.Island:
                    return task is FinishIsoItemsTask
                        ? new ShowMeFinishIsoItemCommand()
                        : new ShowMeIsoItemCommand(Tutorial.FunnelConstants.EstateId);
                case ChallengeTaskTarget.VisitFriends:
                    return new ShowMeVisitFriendsCommand();
                case ChallengeTaskTarget.Landmark:
                    return new ShowMeLandmarkCommand();
                default:
                    // The scene browser: the discounted scenes, the chapters to travel to, or the
                    // latest scene.
                    if (task is PlayDiscountedTask)
                    {
                        return new ShowMeEnergyDiscountCommand(origin);
                    }

                    // The cast gives the conditional a common type, because its two branches are
                    // different command classes.
                    return task is TravelToNewChaterTask
                        ? (ICommand) new ShowMeSceneBrowserTravelScreenCommand(origin)
                        : new ShowMeSceneBrowserLatestSceneCommand(origin);
            }
        }

        private void OnClaim()
        {
            var task = ChallengesStateService.GetTaskByDifficulty(Difficulty);
            // The guard blocks claims on unfinished tasks and on tasks without a reward, since
            // RewardControllerFactory is given the reward.
            if (task == null || task.Config.Reward == null || !task.IsTaskFinished())
            {
                return;
            }

            var reward = RewardControllerFactory.Create(task.Config.Reward);
            // Whether the event is running is read at the press and passed to the command. The
            // slot is redrawn only after the command's coroutine ends.
            InjectionService.Inject(new ClaimTaskRewardAndTryToFinishChallengeCommand(Difficulty, view.FinishedState, reward, IsEventRunning()))
                .Execute()
                .ContinueWith(() => UpdateView())
                .StartAndCatch();
        }

        private static IEnumerator SetVisible(GameObject reward, bool visible, bool animated)
        {
            // The condition is the same as visible == activeSelf: when the object already has the
            // wanted state, nothing is animated. For example, hiding an inactive reward just sets
            // it inactive and returns an empty coroutine.
            if (!animated || !visible == !reward.activeSelf)
            {
                reward.SetActive(visible);
                return Coroutines.Coroutines.Empty();
            }

            // Shrinks (or grows) the reward in a quarter second before it goes (or after it comes).
            return Scale(reward.transform, visible ? 0f : 1f, visible ? 1f : 0f, () => reward.SetActive(visible), visible);
        }

        /// <summary>
        /// When growing, the object is activated before the animation so that it can be seen. When
        /// shrinking, it is deactivated only after the animation ends.
        /// </summary>
        private static IEnumerator Scale(Transform transform, float from, float to, Action setActive, bool activateFirst)
        {
            if (activateFirst)
            {
                setActive();
            }

            var elapsed = 0f;
            // The loop is timed, not counted: at 60 frames per second it runs about 15 frames, and
            // an elapsed time of 0.125 gives the midpoint between from and to.
            while (elapsed < 0.25f)
            {
                transform.localScale = Vector3.one * Mathf.Lerp(from, to, elapsed / 0.25f);
                yield return null;
                elapsed += Time.deltaTime;
            }

            // The scale always ends at 1, even after a shrink, so a hidden reward comes back at
            // full size when it is later activated without animation.
            transform.localScale = Vector3.one;
            if (!activateFirst)
            {
                setActive();
            }
        }

        private void RemoveListeners()
        {
            timerSchedule.SafeDispose();
            // Cleared so that a later Init starts without a timer handle.
            timerSchedule = null;
            view.ActiveTaskView.SkipButton.onClick.RemoveListener(OnSkip);
            view.ActiveTaskView.StateActionButton.onClick.RemoveListener(OnShowMe);
            view.FinishedState.StateActionButton.onClick.RemoveListener(OnClaim);
        }
    }
}
