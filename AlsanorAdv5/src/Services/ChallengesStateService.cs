/*
 * Runs the challenge loop on top of ChallengesState: pips are collected toward a required amount
 * through a set of tasks, one per difficulty, that the player progresses, collects, skips or
 * replaces. The private tasks dictionary mirrors State.Tasks with one live ChallengeTask per
 * difficulty built by ChallengesTaskFactory, and each replacement updates both, at the same list
 * index and dictionary key. Init must run first; it sets State, builds the reward controller and
 * fills the dictionary. TryFinishTask turns a finished task into pips and an awaiting task, which
 * a skip or video ad later swaps for a new random task, and these steps send challenges tracking
 * events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public partial class ChallengesStateService
    {
        /// <summary>
        /// The task ids that the island's commands progress by name.
        /// </summary>
        public static class TasksMeta
        {
            public const int PlaceIso = ChallengeTaskIds.PlaceIsoItems;
        }

        /// <summary>
        /// The task ids that the landmarks progress by name: a bar of the aviary is a landmark renovation.
        /// </summary>
        public static class TaskTypes
        {
            public const int AviaryProgress = ChallengeTaskIds.LandmarkRenovations;
        }

        public ChallengesState State { get; protected set; }
        public RewardController RewardController { get; private set; }

        readonly NLog.Log Log = NLog.Log.Logger<ChallengesStateService>();

        /// <summary>
        /// Keyed by difficulty; State.Tasks must hold at most one task per difficulty, since
        /// CreateChallengeTasks uses Dictionary.Add, which throws on a repeated key.
        /// </summary>
        readonly Dictionary<ChallengeTaskDifficulty, ChallengeTask> tasks =
            new Dictionary<ChallengeTaskDifficulty, ChallengeTask>();

        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }
        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject] public ChallengesConfigService ChallengesConfigService { private get; set; }
        [Inject] public ChallengesTaskFactory ChallengesTaskFactory { private get; set; }
        [Inject] public RewardControllerFactory RewardControllerFactory { private get; set; }
        [Inject] public SceneStateService SceneStateService { private get; set; }

        /// <summary>
        /// Set once a video ad was preloaded for the challenges (ShouldPreloadVideoAdsForChallengesCommand),
        /// so only one is asked for per session.
        /// </summary>
        public bool HasPreloadedVideoAd { get; set; }

        /// <summary>
        /// Challenges open from the configured chapter on (the same rule as the tutorial's trigger)
        /// once a challenge is running.
        /// </summary>
        public bool IsFeatureEnabled()
        {
            return State != null && State.Tasks != null && State.Tasks.Count > 0 &&
                SceneStateService.GetLatestChapterNumber() >= ConstantsConfigService.ChallengesConstantsConfig.ChapterUnlock;
        }

        #region initialization

        /// <summary>
        /// State must be set before the reward controller and tasks are built, as both read from
        /// it.
        /// </summary>
        public void Init(ChallengesState state)
        {
            State = state;
            TryCreateChallengeRewardController();
            CreateChallengeTasks();
        }

        public void AddTutorialChallenge()
        {
            var tutorialConfig = ChallengesConfigService.TutorialConfig();
            var challengeConfigOptional = ChallengesConfigService.GetChallengeConfigById(tutorialConfig.ChallengeId);
            // Falls back to the first configured challenge when the tutorial names an unknown
            // challenge id.
            var nextChallenge = !challengeConfigOptional.HasValue
                ? ChallengesConfigService.GetFirstChallenge()
                : challengeConfigOptional.Value;
            CreateChallengeFromConfig(nextChallenge);
            // Must follow CreateChallengeFromConfig, which sets PipsCollected from the leftover
            // overflow; the tutorial's starting bonus replaces that value.
            State.PipsCollected = tutorialConfig.StartingBonus;
            FillWithTutorialTasks(tutorialConfig);
            // FillWithTutorialTasks changes only State.Tasks, so the dictionary is rebuilt to
            // match.
            CreateChallengeTasks();
        }

        #endregion

        #region Task Progress

        public void ProgressTask(int taskId, int amount)
        {
            foreach (var task in tasks.Values)
            {
                // Only unfinished tasks whose last state change was seen are progressed; every
                // matching difficulty gets the same amount.
                if (task.Config.TaskId == taskId && !task.IsTaskFinished() && task.WasStateChangeSeen)
                    ProgressTask(task, amount);
            }
        }

        public void ProgressTask(int taskId) { ProgressTask(taskId, 1); }

        #endregion

        #region TaskProgressionAPI

        public void SkipTask(ChallengeTaskDifficulty difficultyId)
        {
            // Indexing throws KeyNotFoundException for a difficulty with no task.
            var task = tasks[difficultyId];
            if (task.IsTaskFinished())
            {
                Log.Warn("tried to skip finished task");
                return;
            }

            TrackTask(task, "task_skip");
            ReplaceTask(task);
            // SkipTask does not consult CanSkip; it only starts the next waiting period, measured
            // from the current UTC time.
            var waitingTimeInHours = ConstantsConfigService.ChallengesConstantsConfig.SkipTaskWaitingTimeInHours;
            State.NextSkipTime = Scheduler.UtcNow.AddHours(waitingTimeInHours);
        }

        [CanBeNull]
        public ChallengeTask GetTaskByDifficulty(ChallengeTaskDifficulty difficulty)
        {
            ChallengeTask task;
            return tasks.TryGetValue(difficulty, out task) ? task : null;
        }

        public bool CanSkip() { return Scheduler.UtcNow >= State.NextSkipTime; }

        #endregion

        #region VideoAdApi

        public void SkipWaitingByVideoAd(ChallengeTaskDifficulty difficultyId)
        {
            var task = tasks[difficultyId];
            // Only an awaiting task can be replaced this way, and unlike SkipTask this sets no
            // skip timer.
            if (task is AwaitingChallengeTask)
            {
                TrackChallenge("watch_ad");
                ReplaceTask(task);
            }
            else
            {
                Log.Warn("Tried to Skip Task that is not 'AwaitingChallengeTask'");
            }
        }

        #endregion

        #region CollectAPI

        public bool TryFinishTask(ChallengeTaskDifficulty difficulty)
        {
            var task = tasks[difficulty];
            // Returns false for an unfinished task and once the required pips are already reached,
            // so no task is collected past the goal.
            if (!task.IsTaskFinished() || ChasePrizeRequirementsMet()) return false;

            var tokenRewardAmount = task.Config.TokenRewardAmount;
            // Pips beyond the goal are split off: with 8 collected, a reward of 5 and 10 required,
            // the overflow is 3 and collected rises by 2 to 10.
            var tokensOverflowingAmount =
                Math.Max(GetCollectedTokenCount() + tokenRewardAmount - GetRequiredTokenCount(), 0);

            State.PipsCollected += tokenRewardAmount - tokensOverflowingAmount;
            // Overwrites rather than adds; CreateChallengeFromConfig later moves this overflow
            // into the next challenge's collected pips.
            State.PipsOverflow = tokensOverflowingAmount;
            TrackTask(task, "task_collect");

            //create Awaiting Task
            var newTaskState = ChallengesTaskFactory.GetAwaitingTaskState(task.Config.Difficulty);

            // The awaiting task keeps the finished task's ids so the next replacement can carry
            // them on.
            newTaskState.PreviousTaskId = task.Config.TaskId;
            newTaskState.PreviousTitleId = task.Config.TitleId;
            ReplaceTaskStates(task, newTaskState);

            return true;
        }

        #endregion

        #region ReplacingAPI

        public void ReplaceTask(ChallengeTask taskToReplace)
        {
            var newTaskState = ChallengesTaskFactory.GetRandomActiveTaskState(taskToReplace.state);

            // An awaiting task passes on the ids it already carries from the task before it, so
            // the new task's previous ids name that earlier active task rather than the awaiting
            // placeholder.
            if (taskToReplace is AwaitingChallengeTask)
            {
                newTaskState.PreviousTaskId = taskToReplace.state.PreviousTaskId;
                newTaskState.PreviousTitleId = taskToReplace.state.PreviousTitleId;
            }
            else
            {
                newTaskState.PreviousTaskId = taskToReplace.Config.TaskId;
                newTaskState.PreviousTitleId = taskToReplace.Config.TitleId;
            }

            var newTask = ReplaceTaskStates(taskToReplace, newTaskState);
            newTask.MarkReplaced();
            TrackTask(newTask, "new_task");
        }

        ChallengeTask ReplaceTaskStates(ChallengeTask taskToReplace, ChallengeTaskState newTaskState)
        {
            // Reusing the old state's list position keeps the task order in State.Tasks; a state
            // not in the list is logged and the old task returned unchanged.
            var oldTaskIndex = State.Tasks.IndexOf(taskToReplace.state);
            if (oldTaskIndex < 0)
            {
                Log.Error("Invalid Task Replacement");
                return taskToReplace;
            }

            var newTask = ChallengesTaskFactory.GetTask(newTaskState);
            State.Tasks[oldTaskIndex] = newTaskState;
            tasks[newTaskState.Difficulty] = newTask;
            return newTask;
        }

        #endregion

        #region UI_Helpers

        public void CreateChallengeFromConfig(ChallengeConfig config)
        {
            // The new challenge starts with the previous challenge's overflow as collected pips
            // and the overflow is cleared; an overflow of 3 becomes 3 collected.
            State.ActiveChallengeId = config.Id;
            State.PipsRequired = config.RequiredPips;
            State.RewardConfig = config.RewardConfig;
            State.PipsCollected = State.PipsOverflow;
            State.PipsOverflow = 0;
            TryCreateChallengeRewardController();
            TrackChallenge("new_challenge");
        }

        public int GetFinishedTasksCount()
        {
            var count = 0;
            foreach (var task in tasks.Values)
            {
                // Awaiting tasks are not counted, whatever their own IsTaskFinished returns.
                if (!(task is AwaitingChallengeTask))
                    count += task.IsTaskFinished() ? 1 : 0;
            }

            return count;
        }

        public int GetNewTasksCount()
        {
            var count = 0;
            foreach (var task in tasks.Values)
            {
                // && binds tighter than ||: a task counts if it is awaiting with its timer
                // complete, or if it is unseen and still unfinished.
                if (task is AwaitingChallengeTask awaitingTask && awaitingTask.IsTimerComplete() ||
                    !task.WasStateChangeSeen && !task.IsTaskFinished())
                {
                    count++;
                }
            }

            return count;
        }

        public void SeeTaskProgress(ChallengeTaskDifficulty difficulty) {
            tasks[difficulty].ResetUnseenProgress();
        }

        #endregion

        public int GetCollectedTokenCount() { return State.PipsCollected; }

        public int GetRequiredTokenCount() { return State.PipsRequired; }

        public bool ChasePrizeRequirementsMet() { return GetCollectedTokenCount() >= GetRequiredTokenCount(); }

        public bool IsUniqueTask(int taskId)
        {
            // Checks all stored task states; with an empty list any id is unique.
            foreach (var task in State.Tasks)
            {
                if (task.TaskId == taskId)
                {
                    return false;
                }
            }

            return true;
        }

        public bool IsUniqueTitle(int titleIndex)
        {
            foreach (var task in State.Tasks)
            {
                if (task.TitleId == titleIndex)
                {
                    return false;
                }
            }

            return true;
        }

        #region DebugHelpers

        public void DebugResetSkipTimer() { State.NextSkipTime = Scheduler.UtcNow; }

        public bool CanWatchAVideoAd()
        {
            // True when any stored task is finished or still has a waiting time in the future.
            return State.Tasks.Any(task => task.IsFinished() || task.WaitingDue > Scheduler.UtcNow);
        }

        #endregion

        #region helper methods

        void FillWithTutorialTasks(ChallengesTutorialConfig tutorialConfig)
        {
            State.Tasks.Clear();
            var difficulties = ChallengesConfigService.GetDifficultyIds().ToArray();
            // Pairs the i-th tutorial task id with the i-th difficulty, so the tutorial may list
            // no more task ids than there are difficulties.
            for (var i = 0; i < tutorialConfig.TaskIds.Length; i++)
            {
                var taskId = tutorialConfig.TaskIds[i];
                var difficulty = difficulties[i];

                var taskState = ChallengesTaskFactory.CreateTaskState(taskId, difficulty);
                State.Tasks.Add(taskState);
            }
        }

        void CreateChallengeTasks()
        {
            tasks.Clear();
            foreach (var taskState in State.Tasks)
            {
                var newTask = ChallengesTaskFactory.GetTask(taskState);
                tasks.Add(taskState.Difficulty, newTask);
            }
        }

        void TryCreateChallengeRewardController()
        {
            // With no reward config the previous RewardController is left in place.
            if (State != null && State.RewardConfig != null)
            {
                RewardController = RewardControllerFactory.Create(State.RewardConfig);
                TryApplyStarboxRewardInfo();
            }
        }

        void TryApplyStarboxRewardInfo()
        {
            if (RewardController is StarboxRewardController starboxResult)
            {
                // A starbox reward is marked won or obtained as soon as its controller is created.
                starboxResult.IsWonOrObtained = true;
            }
        }

        void ProgressTask(ChallengeTask task, int amount)
        {
            var oldProgress = task.Progress;
            var requirement = task.Config.Requirement;
            // Clamps to 0..requirement: progress 4, requirement 5 and amount 3 give 5, which
            // finishes the task; a clamp that changes nothing returns here without setting or
            // tracking.
            var newProgress = UnityEngine.Mathf.Clamp(oldProgress + amount, 0, requirement);
            if (oldProgress == newProgress) return;

            task.SetProgress(newProgress);
            if (task.IsTaskFinished())
            {
                TrackTask(task, "task_finish");
            }
        }

        #endregion

        #region Tracking

        [Inject] public ITrackingService TrackingService { private get; set; }

        public void TrackTask(ChallengeTask task, string userAction)
        {
            var dictionary = GetChallengeTrackingParams(userAction);

            foreach (var trackingParam in task.GetTrackingDefaultData()) {
                // Dictionary.Add throws on a repeated key, so the task's default data must not
                // reuse chall_id, chall_prog, user_action or task_uid.
                dictionary.Add(trackingParam.Key, trackingParam.Value);
            }

            dictionary.Add("task_uid", task.state.Uuid);

            TrackingService.Track("challenges", dictionary);
        }

        public void TrackChallenge(string userAction)
        {
            var dictionary = GetChallengeTrackingParams(userAction);
            if (userAction == "complete" || userAction == "new_challenge")
            {
                // For complete the event reports the pips past the goal; for new_challenge it
                // reports the collected pips, which right after CreateChallengeFromConfig are the
                // carried-over overflow.
                var overflow = userAction == "complete" ? State.PipsOverflow : State.PipsCollected;
                dictionary.Add("overflow", overflow);
            }

            TrackingService.Track("challenges", dictionary);
        }

        Dictionary<string, object> GetChallengeTrackingParams(string userAction)
        {
            var dictionary = new Dictionary<string, object>();
            dictionary.Add("chall_id", State.ActiveChallengeId);
            dictionary.Add("chall_prog", State.Progress01().ToString("0.00"));
            dictionary.Add("user_action", userAction);
            return dictionary;
        }

        #endregion
    }
}
